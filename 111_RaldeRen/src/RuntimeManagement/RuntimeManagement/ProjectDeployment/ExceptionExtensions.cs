/*
 * Maps the exception from a delete attempt to a RemDeleteSuccess code; null means NothingDeleted
 * and any unlisted type becomes Aborted.
 */
using System;
using System.IO;
using RaldeRen.Diagnostics;
using RaldeRen.ProjectDeployment;

namespace RaldeRen.RuntimeManagement.RuntimeManagement.ProjectDeployment
{
    static internal class ExceptionExtensions
    {
        public static RemDeleteSuccess ToRemDeleteSuccess(this Exception exception)
        {
            switch (exception)
            {
                case null:
                    return RemDeleteSuccess.NothingDeleted;
                case UnauthorizedAccessException:
                    return RemDeleteSuccess.UnauthorizedAccess;
                case PathTooLongException:
                    return RemDeleteSuccess.PathTooLong;
                // Subclasses such as PlatformNotSupportedException land here too, since case
                // patterns match derived types.
                case NotSupportedException:
                    return RemDeleteSuccess.Failed;
                default:
                    return RemDeleteSuccess.Aborted;
            }
        }
    }
}
