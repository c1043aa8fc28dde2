/*
 * Registers the runtime system provider as a singleton, giving one shared runtime client per
 * container.
 */
using Microsoft.Extensions.DependencyInjection;

namespace RaldeRen.Runtime.System.AspNetCore
{
	public static class ServiceCollectionExtensions
	{
		public static IServiceCollection AddRuntimeSystem(this IServiceCollection services)
		{
			services.AddSingleton<IRuntimeSystemProvider, RuntimeSystemProvider>();
			return services;
		}
	}
}
