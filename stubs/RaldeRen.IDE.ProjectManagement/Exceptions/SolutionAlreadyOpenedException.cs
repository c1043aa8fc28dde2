// STAND-IN: replaces the studio's exception for opening or creating a solution while one is open
// (RaldeRen.IDE.ProjectManagement.Exceptions, part of the studio host, not in the tree).
using System;

namespace RaldeRen.IDE.ProjectManagement.Exceptions
{
    public class SolutionAlreadyOpenedException : Exception
    {
        public SolutionAlreadyOpenedException(string solutionFullName)
            : base($"The solution {solutionFullName} is already open.")
        {
        }
    }
}
