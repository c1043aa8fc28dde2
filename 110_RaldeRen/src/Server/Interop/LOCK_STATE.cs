/*
 * Three lock states as int values 0 to 2, with UNLOCKED as zero.
 */
namespace RaldeRen.Server.Interop {
	
	public enum LOCK_STATE {
		
		UNLOCKED = 0,

		LOCKED_FOR_ME = 1,

		LOCKED_FOR_ANOTHER = 2,
	}
}
