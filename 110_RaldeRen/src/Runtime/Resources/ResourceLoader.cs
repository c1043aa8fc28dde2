/*
 * Loads an assembly from raw bytes embedded as a manifest resource of the executing assembly, then
 * hooks the current AppDomain so that later requests for that assembly's full name resolve to the
 * loaded instance.
 */
using System.IO;
using System.Reflection;
using RaldeRen.Runtime.Shared;

namespace RaldeRen.Runtime.Resources
{
	internal static class ResourceLoader
	{

		internal static Assembly LoadFromResource( string fileName )
		{
			string resourceName = typeof( ResourceLoader ).Namespace + ".Data.bin";
			Stream streamFromRes = Assembly.GetExecutingAssembly().GetManifestResourceStream( resourceName );

			Guard.ThrowIfArgumentInvalid( "fileName", () => streamFromRes == null, "Resource is invalid!" );

			using (BinaryReader reader = new BinaryReader( streamFromRes ))
			{
				byte[] assemblyBytes = reader.ReadBytes( (int)streamFromRes.Length );
				Assembly asm = System.AppDomain.CurrentDomain.Load( assemblyBytes );
				// Each call adds one more handler, and requests for any other name get null from
				// it.
				System.AppDomain.CurrentDomain.AssemblyResolve += ( sender, args ) =>
				{
					if (asm.FullName != args.Name)
						return null;
					return asm;
				};
				return asm;
			}
		}
	}
}
