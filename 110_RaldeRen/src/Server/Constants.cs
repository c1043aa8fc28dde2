using RaldeRen.Runtime;

namespace RaldeRen.Server
{
	// Keep class internal or public: In some "partnered" referencing projects this constant class
	// wants to be public, in other projects it has to be internal
	// (otherwise a compile error occurs in that projects).
	//
	// The access modifier is set here according to the reason:
	// "Keep class internal or public: ..."
	// So when a class has not to be changed in an other project you may leave it unchanged.
	// But make sure this is only done in a way that it it really doesn't have to be changed
	// for the other project.
	// ReSharper disable once MemberCanBePrivate.Global
	internal class Constants
	{
		public const string DefaultVersionKey = "Standard:703:";
		public const string EnterpriseVersionKey = "Enterprise:703:";

		public const string VERSION = "E703";
		public const string DEF_GUID_MANAGER = "67517318-E703-40da-8F12-7E22A28E92F7";
		public const string DEF_GUID_TEXTSERVER = "5096DB8D-E703-4230-8DB1-987FCAA2F6EA";
		public const string DEF_GUID_RECIPESERVER = "F6C7D350-E703-4a54-8426-528AF5FEBB75";
		public const string DEF_GUID_ALARMSERVER = "3ED9C06F-E703-4fc1-8FB9-62148FD70B3D";
		public const string DEF_GUID_LOGSERVER = "355C02D7-E703-4aeb-82E9-E9EFFE9140FA";
		public const string DEF_GUID_USERSERVER = "D113B664-E703-4c95-83B6-C6FD9419AE57";
		public const string DEF_GUID_TRENDSERVER = "411F40D9-E703-46a6-8EEA-C7008EA123F8";
		public const string DEF_GUID_SUPERVISIONSERVER = "E5C84C41-E703-4740-A96F-801FB20D52F1";
		public const string DEF_GUID_KERNEL = "FA04FA89-E703-46d2-AED0-A3A52C1FF634";
	}

	/// <summary>
	/// Refuses every command-line argument, so an attached embedded process takes no settings from
	/// its arguments.
	/// </summary>
	public class EmbeddedProcessParameters : ProcessParameters
	{
		protected override bool OnSetPropertyFromArgument(string argument, string value) => false;
	}
}
