/*
 * Engine run modes with the explicit values 0 to 3, with STOP last.
 */
namespace RaldeRen.Server.Interop
{
    public enum ENGINE_MODE
    {
        RUNFORDESIGN = 0,
        RUNFORRUNTIME = 1,
        RUNFORREDESIGN = 2,
        STOP = 3
    }
}
