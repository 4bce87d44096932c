namespace WaitForm.My
{
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal sealed class MySettings : global::System.Configuration.ApplicationSettingsBase
    {
        
        private static bool addedHandler;
        
        private static global::WaitForm.My.MySettings defaultInstance = ((global::WaitForm.My.MySettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new global::WaitForm.My.MySettings())));
        
        private static object addedHandlerLockObject = new object();
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public MySettings()
        {
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static void AutoSaveSettings(object sender, global::System.EventArgs e)
        {
            if (global::WaitForm.My.MyProject.Application.SaveMySettingsOnExit)
            {
                global::WaitForm.My.MySettingsProperty.Settings.Save();
            }
        }
        
        public static global::WaitForm.My.MySettings Default
        {
            get
            {
                object lockObject;
                if (!addedHandler)
                {
                    lockObject = addedHandlerLockObject;
                    System.Threading.Monitor.Enter(lockObject);
                    try
                    {
                        if (!addedHandler)
                        {
                            global::WaitForm.My.MyProject.Application.Shutdown += new global::Microsoft.VisualBasic.ApplicationServices.ShutdownEventHandler(AutoSaveSettings);
                            addedHandler = true;
                        }
                    }
                    finally
                    {
                        System.Threading.Monitor.Exit(lockObject);
                    }
                }
                return defaultInstance;
            }
        }
    }
}
namespace WaitForm.My
{
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute()]
	[global::Microsoft.VisualBasic.HideModuleNameAttribute()]
	internal sealed class MySettingsProperty
	{
		
		[global::System.ComponentModel.Design.HelpKeywordAttribute("My.Settings")]
		internal static global::WaitForm.My.MySettings Settings
		{
			get
			{
				return global::WaitForm.My.MySettings.Default;
			}
		}
	}
}
