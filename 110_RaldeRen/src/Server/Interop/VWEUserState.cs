/*
 * Four user states as int values 0 to 3, with vweUDeactivated as zero.
 */
namespace RaldeRen.Server.Interop {
	
	public enum VWEUserState {
		
		vweUDeactivated = 0,

		vweUActivated = 1,

		vweUInvalidated = 2,

		vweUMustChangePwd = 3,
	}
}
