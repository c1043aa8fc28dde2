/*
 * Seven message modes as int values 0 to 6, with ON_NEVER as zero, the default.
 */
namespace RaldeRen.Server.Interop {
	
	public enum MESSAGE_MODE {
		
		ON_NEVER = 0,

		ON_CYCLE = 1,

		ON_CHANGE = 2,

		ON_INFO = 3,

		ON_CHANGE_TIME = 4,

		ON_CHANGE_QT = 5,

		ON_CACHE = 6,
	}
}
