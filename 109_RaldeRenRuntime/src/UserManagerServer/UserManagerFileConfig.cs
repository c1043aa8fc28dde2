/*
 * Sets up file storage for the user manager's runtime data: at most one file, default name
 * UserManagerRuntimeConfig, extension urc, in directory "%RuntimeDataDir%", attached to its
 * UserManagerSystem parent.
 */
namespace RaldeRen.Runtime.UserManagerServer
{
	using RaldeRen.ProjectFileModel;

    internal class UserManagerFileConfig : StaticFileStorageHandlerConfiguration
	{
		#region Internals

		internal const string FileName = "UserManagerRuntimeConfig";
		internal const string FileExtension = "urc";

		internal UserManagerFileConfig(UserManagerSystem parent)
		{
            SetParent(parent, string.Empty);

			MaximumFileCount = 1;
			Directory = "%RuntimeDataDir%";
			DefaultFilename = FileName;
			Extension = FileExtension;
		}

		#endregion //Internals

		public override string GetName()
		{
			return FileName;
		}
	}
}
