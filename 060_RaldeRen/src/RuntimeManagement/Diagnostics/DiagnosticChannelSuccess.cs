namespace RaldeRen.RuntimeManagement.Diagnostics
{
}
