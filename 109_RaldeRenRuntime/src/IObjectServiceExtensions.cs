/*
 * Returns the scheduler service held by the object service, creating and registering a
 * SchedulerService on first request so later calls get that same instance.
 */
using RaldeRen.Runtime.Internals;

namespace RaldeRen.Runtime
{
    public static class IObjectServiceExtensions
    {
        public static ISchedulerService GetSchedulerService(this IObjectService objectService)
        {
            var service = objectService.GetObject<ISchedulerService>();
            if (service is null)
            {
                service = new SchedulerService();
                objectService.RegisterObject(service);
            }

            return service;
        }
    }
}
