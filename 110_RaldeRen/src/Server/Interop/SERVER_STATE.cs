/*
 * Five server states as int values 0 to 4, with SERVER_DOWN as zero.
 */
namespace RaldeRen.Server.Interop {
	
	public enum SERVER_STATE {
		
		SERVER_DOWN = 0,

		SERVER_PASSIVE = 1,

		SERVER_ACTIVE = 2,

		SERVER_ON_INIT = 3,

		SERVER_ON_EXIT = 4,
	}
}
