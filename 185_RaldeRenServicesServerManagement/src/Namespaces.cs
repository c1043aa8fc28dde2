// Namespaces of this assembly that the Server Manager imports; the power-fail types it uses live in
// RaldeRen (060) under RaldeRen.ProcessManagement.
namespace RaldeRen.Services { }
namespace RaldeRen.Services.ServerManagement.PowerFail { }
