/*
 * Shows a borderless, top-most wait message that fades in and then closes itself. On load it reads
 * the command line. If the command line is empty or contains /m, the app exits when another
 * process with the same name is running; otherwise it shows any text after a # and fades the form
 * in. Any other argument kills the other processes with this name and exits. EndTimer ends the app
 * after 181 one-second ticks.
 */
namespace WaitForm
{
	public partial class frmMesg
	{
		private long TheTimeLength;
		
		public frmMesg()
		{
			this.Load += new global::System.EventHandler(this.frmMesg_Load);
			this.TheTimeLength = 0L;
			this.InitializeComponent();
		}
		
		private void frmMesg_Load(object sender, global::System.EventArgs e)
		{
			this.Cursor = global::System.Windows.Forms.Cursors.WaitCursor;
			this.lblMesg.Text = "אנא המתן...";
			string commandLine = global::Microsoft.VisualBasic.Interaction.Command();
			if (global::Microsoft.VisualBasic.Strings.Len(commandLine) == 0 | global::Microsoft.VisualBasic.Strings.InStr(commandLine, "/m", global::Microsoft.VisualBasic.CompareMethod.Binary) > 0)
			{
				if (this.CheckPrevInstance(1))
				{
					global::Microsoft.VisualBasic.CompilerServices.ProjectData.EndApp();
				}
				string[] parts = global::Microsoft.VisualBasic.Strings.Split(commandLine, "#", -1, global::Microsoft.VisualBasic.CompareMethod.Binary);
				this.Width = checked(this.lblMesg.Width + 40);
				// For example, "/m#Saving" splits into two parts, and the label shows "Saving";
				// anything after a second # is ignored.
				if (global::Microsoft.VisualBasic.Information.UBound(parts, 1) > 0)
				{
					this.lblMesg.Text = parts[1];
				}
				// Load runs before the form shows: it is hidden and shown again here, so that 101 steps
				// of 70 ms fade it in where it can be seen, over about 7 seconds.
				this.Hide();
				this.Show();
				for (int percent = 0; percent <= 100; percent++)
				{
					this.Opacity = percent / 100d;
					this.Refresh();
					global::System.Threading.Thread.Sleep(70);
				}
			}
			else
			{
				this.CheckPrevInstance(0);
				global::Microsoft.VisualBasic.CompilerServices.ProjectData.EndApp();
			}
		}
		
		/// <summary>
		/// Any exception from listing or killing processes is swallowed and reported as no previous
		/// instance.
		/// </summary>
		private bool CheckPrevInstance(int mode = 1)
		{
			try
			{
				return this.App_PrevInstance(mode);
			}
			catch (global::System.Exception)
			{
			}
			return false;
		}
		
		public bool App_PrevInstance(int mode = 1)
		{
			string processName = global::System.Diagnostics.Process.GetCurrentProcess().ProcessName;
			// The count includes this process, so a result above 1 means another copy is running.
			int count = global::System.Diagnostics.Process.GetProcessesByName(processName).Length;
			if (mode == 0)
			{
				global::System.Diagnostics.Process[] processes = global::System.Diagnostics.Process.GetProcessesByName(processName);
				int currentId = global::System.Diagnostics.Process.GetCurrentProcess().Id;
				foreach (global::System.Diagnostics.Process process in processes)
				{
					if (process.Id != currentId)
					{
						process.Kill();
					}
				}
				global::Microsoft.VisualBasic.CompilerServices.ProjectData.EndApp();
			}
			return count > 1;
		}
		
		private void EndTimer_Tick(object sender, global::System.EventArgs e)
		{
			this.TheTimeLength = checked(this.TheTimeLength + 1L);
			// EndTimer fires every 1000 ms, so tick 181 is the first to pass 180, about three
			// minutes after start.
			if (this.TheTimeLength > 180L)
			{
				global::Microsoft.VisualBasic.CompilerServices.ProjectData.EndApp();
			}
		}
	}
}
