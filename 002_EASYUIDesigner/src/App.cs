namespace EASY.UI.Designer
{
    using System.Windows;

    /// <summary>
    /// The designer program's application: keeps the command-line arguments for the start-up sequence.
    /// </summary>
    public partial class App : Application
    {
        public static string[] Args { get; private set; } = new string[0];

        protected override void OnStartup(StartupEventArgs e)
        {
            Args = e.Args;
            base.OnStartup(e);
        }
    }
}
