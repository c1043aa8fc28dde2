/*
 * Four authorization modes as int values 0 to 3, with vweULevel as zero.
 */
namespace RaldeRen.Server.Interop {
	
	public enum VWEServerAuthorization {
		
		vweULevel = 0,

		vweURights1 = 1,

		vweURights2 = 2,

		vweUGroupRights = 3,
	}
}
