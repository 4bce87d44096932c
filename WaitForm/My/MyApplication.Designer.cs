namespace WaitForm.My
{
[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
internal class MyApplication : global::Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase
{
	[global::System.STAThreadAttribute()]
	[global::System.Diagnostics.DebuggerHidden()]
	[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
	internal static void Main(string[] Args)
	{
		try
		{
			global::System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(global::Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase.UseCompatibleTextRendering);
		}
		finally
		{
		}
		
		global::WaitForm.My.MyProject.Application.Run(Args);
	}
	[global::System.Diagnostics.DebuggerStepThrough()]
	public MyApplication() : base(global::Microsoft.VisualBasic.ApplicationServices.AuthenticationMode.Windows)
	{
		this.IsSingleInstance = false;
		this.EnableVisualStyles = true;
		this.SaveMySettingsOnExit = true;
		this.ShutdownStyle = global::Microsoft.VisualBasic.ApplicationServices.ShutdownMode.AfterMainFormCloses;
	}
	
	[global::System.Diagnostics.DebuggerStepThrough()]
	protected override void OnCreateMainForm()
	{
		this.MainForm = global::WaitForm.My.MyProject.Forms.frmMesg;
	}
}
}
