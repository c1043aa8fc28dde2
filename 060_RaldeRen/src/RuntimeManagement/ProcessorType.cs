/*
 * Processor models with explicit codes that are not sorted; for example, PPC_403 (403) is declared
 * after ALPHA_21064 (21064), so the order of the list says nothing about the values.
 */
namespace RaldeRen.RuntimeManagement;

public enum ProcessorType
{
    INTEL_386 = 386,

    INTEL_486 = 486,

    INTEL_PENTIUM = 586,

    INTEL_PENTIUMII = 686,

    MIPS_R4000 = 4000,

    MIPS_R5000 = 5000,

    ALPHA_21064 = 21064,

    PPC_403 = 403,

    PPC_601 = 601,

    PPC_603 = 603,

    PPC_604 = 604,

    PPC_620 = 620,

    HITACHI_SH3 = 10003,

    HITACHI_SH3E = 10004,

    HITACHI_SH4 = 10005,

    MOTOROLA_821 = 821,

    SHx_SH3 = 103,

    SHx_SH3DSP = 105,

    SHx_SH4 = 104,

    STRONGARM = 2577,

    ARM720 = 1824,

    ARM820 = 2080,

    ARM920 = 2336,

    ARM_7TDMI = 70001
}
