/*
 * Sorts runtime status values into groups (load succeeded, load error, error, running) and checks
 * whether a proposed status transition is allowed. Each NextIs predicate answers whether the given
 * current status may be followed by one particular target status. ValidateStatusChanged picks the
 * predicate that matches the new status. Several error statuses reuse the predicate of the normal
 * step they replace, so they are accepted only from the same prior statuses as that step.
 */
namespace RaldeRen.RuntimeManagement
{
   public static class ServerRuntimeStatusExtensions
   {
      /// <summary>
      /// True for Loaded and every later successful stage, including the two degraded running
      /// statuses; any other status, errors included, gives false.
      /// </summary>
      public static bool LoadSucceeded(this RemServerRuntimeStatus status)
      {
         switch(status)
         {
            case RemServerRuntimeStatus.Loaded:
            case RemServerRuntimeStatus.Starting:
            case RemServerRuntimeStatus.Running:
            case RemServerRuntimeStatus.RunningWithTimeout:
            case RemServerRuntimeStatus.RunningWithError:
               return true;
         }

         return false;
      }

      /// <summary>
      /// ErrorWatchDog and the two degraded running statuses are not in this set, so they give
      /// false here.
      /// </summary>
      public static bool ErrorLoading(this RemServerRuntimeStatus status)
      {
         switch(status)
         {
            case RemServerRuntimeStatus.ErrorOnLoading:
            case RemServerRuntimeStatus.ErrorDoesNotExist:
            case RemServerRuntimeStatus.ErrorFatal:
            case RemServerRuntimeStatus.ErrorHostConnectionLost:
            case RemServerRuntimeStatus.ErrorNoConfiguration:
            case RemServerRuntimeStatus.ErrorNoDatabase:
            case RemServerRuntimeStatus.ErrorNoHostConnection:
            case RemServerRuntimeStatus.ErrorNoLicense:
            case RemServerRuntimeStatus.ErrorNoRuntime:
            case RemServerRuntimeStatus.ErrorOnStarting:
            case RemServerRuntimeStatus.ErrorPowerDown:
            case RemServerRuntimeStatus.ErrorUnhandledException:
            case RemServerRuntimeStatus.InvalidProjectRegistration:
               return true;
         }

         return false;
      }

      /// <summary>
      /// Same set as ErrorLoading plus RunningWithTimeout and RunningWithError, so those two count
      /// both as an error here and as a successful load in LoadSucceeded.
      /// </summary>
      public static bool Error(this RemServerRuntimeStatus status)
      {
         switch(status)
         {
            case RemServerRuntimeStatus.ErrorDoesNotExist:
            case RemServerRuntimeStatus.ErrorFatal:
            case RemServerRuntimeStatus.ErrorHostConnectionLost:
            case RemServerRuntimeStatus.ErrorNoConfiguration:
            case RemServerRuntimeStatus.ErrorNoDatabase:
            case RemServerRuntimeStatus.ErrorNoHostConnection:
            case RemServerRuntimeStatus.ErrorNoLicense:
            case RemServerRuntimeStatus.ErrorNoRuntime:
            case RemServerRuntimeStatus.ErrorOnLoading:
            case RemServerRuntimeStatus.ErrorOnStarting:
            case RemServerRuntimeStatus.ErrorPowerDown:
            case RemServerRuntimeStatus.ErrorUnhandledException:
            case RemServerRuntimeStatus.InvalidProjectRegistration:
            case RemServerRuntimeStatus.RunningWithTimeout:
            case RemServerRuntimeStatus.RunningWithError:
               return true;
         }

         return false;
      }

      /// <summary>
      /// Running with a timeout or an error still counts as running.
      /// </summary>
      public static bool Running(this RemServerRuntimeStatus status)
      {
         return (status == RemServerRuntimeStatus.Running
            || status == RemServerRuntimeStatus.RunningWithTimeout
            || status == RemServerRuntimeStatus.RunningWithError);
      }

      /// <summary>
      /// Inverse check: every status may move to Unloaded except the three running statuses and
      /// ErrorPowerDown.
      /// </summary>
      public static bool NextIsUnloaded(this RemServerRuntimeStatus currentStatus)
      {
         switch(currentStatus)
         {
            case RemServerRuntimeStatus.Running:
            case RemServerRuntimeStatus.RunningWithTimeout:
            case RemServerRuntimeStatus.RunningWithError:
            case RemServerRuntimeStatus.ErrorPowerDown:
               return false;
         }
         return true;
      }

      /// <summary>
      /// OnExit may only follow Stopped, ErrorOnStarting or ErrorNoLicense.
      /// </summary>
      public static bool NextIsOnExit(this RemServerRuntimeStatus currentStatus)
      {
         switch(currentStatus)
         {
            case RemServerRuntimeStatus.Stopped:
            case RemServerRuntimeStatus.ErrorOnStarting:
            case RemServerRuntimeStatus.ErrorNoLicense:
               return true;
         }
         return false;
      }

      /// <summary>
      /// Stopped may only follow a running status or ErrorWatchDog.
      /// </summary>
      public static bool NextIsStopping(this RemServerRuntimeStatus currentStatus)
      {
         switch(currentStatus)
         {
            case RemServerRuntimeStatus.Running:
            case RemServerRuntimeStatus.RunningWithTimeout:
            case RemServerRuntimeStatus.RunningWithError:
            case RemServerRuntimeStatus.ErrorWatchDog:
               return true;
         }
         return false;
      }

      /// <summary>
      /// The next three predicates form the single forward chain Unloaded, Loaded, Starting,
      /// Running, each step allowed from exactly one status.
      /// </summary>
      public static bool NextIsLoaded(this RemServerRuntimeStatus currentStatus)
      {
         switch(currentStatus)
         {
            case RemServerRuntimeStatus.Unloaded:
               return true;
         }
         return false;
      }

      public static bool NextIsStarting(this RemServerRuntimeStatus currentStatus)
      {
         switch(currentStatus)
         {
            case RemServerRuntimeStatus.Loaded:
               return true;
         }
         return false;
      }

      public static bool NextIsRunning(this RemServerRuntimeStatus currentStatus)
      {
         switch(currentStatus)
         {
            case RemServerRuntimeStatus.Starting:
               return true;
         }
         return false;
      }

      /// <summary>
      /// An unchanged status is never a valid change. Example: current Starting, new
      /// RunningWithError reaches NextIsRunning(Starting), which is true; current Loaded, new
      /// Running gives NextIsRunning(Loaded), which is false.
      /// </summary>
      public static bool ValidateStatusChanged(this RemServerRuntimeStatus currentStatus, RemServerRuntimeStatus newStatus)
      {
         if(currentStatus == newStatus)
            return false;

         switch(newStatus)
         {
            case RemServerRuntimeStatus.Unloaded:
               return currentStatus.NextIsUnloaded();
            case RemServerRuntimeStatus.Loaded:
               return currentStatus.NextIsLoaded();
            case RemServerRuntimeStatus.Starting:
               return currentStatus.NextIsStarting();
            case RemServerRuntimeStatus.Running:
            case RemServerRuntimeStatus.RunningWithTimeout:
            case RemServerRuntimeStatus.RunningWithError:
               return currentStatus.NextIsRunning();
            case RemServerRuntimeStatus.Stopped:
               return currentStatus.NextIsStopping();
            case RemServerRuntimeStatus.OnExit:
               return currentStatus.NextIsOnExit();
            // Load-type errors are accepted only where Loaded would be, that is, from Unloaded.
            case RemServerRuntimeStatus.ErrorOnLoading:
            case RemServerRuntimeStatus.ErrorDoesNotExist:
            case RemServerRuntimeStatus.ErrorNoConfiguration:
            case RemServerRuntimeStatus.ErrorNoRuntime:
            case RemServerRuntimeStatus.InvalidProjectRegistration:
               return currentStatus.NextIsLoaded();
            // Start-type errors are accepted only from Starting, like the Running step.
            case RemServerRuntimeStatus.ErrorOnStarting:
            case RemServerRuntimeStatus.ErrorNoLicense:
               return currentStatus.NextIsRunning();
            // Accepted from the running statuses; ErrorWatchDog to ErrorWatchDog already returned
            // false at the equality check.
            case RemServerRuntimeStatus.ErrorWatchDog:
               return currentStatus.NextIsStopping();
            // These errors are accepted from any different status except ErrorPowerDown.
            case RemServerRuntimeStatus.ErrorUnhandledException:
            case RemServerRuntimeStatus.ErrorFatal:
            case RemServerRuntimeStatus.ErrorHostConnectionLost:
               return currentStatus != RemServerRuntimeStatus.ErrorPowerDown;
            // ErrorPowerDown is accepted from any other status.
            case RemServerRuntimeStatus.ErrorPowerDown:
               return true;
         }
         // Any new status not listed above is rejected.
         return false;
      }
   }
}
