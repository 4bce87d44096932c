namespace WaitForm
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public partial class frmMesg : global::System.Windows.Forms.Form
	{
		private global::System.ComponentModel.IContainer components;
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("PictureBox1")]
		private global::System.Windows.Forms.PictureBox _PictureBox1;
		
		[global::System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		
		[global::System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::WaitForm.frmMesg));
			this.PictureBox1 = new global::System.Windows.Forms.PictureBox();
			this.lblMesg = new global::System.Windows.Forms.Label();
			this.Timer = new global::System.Windows.Forms.Timer(this.components);
			this.EndTimer = new global::System.Windows.Forms.Timer(this.components);
			((global::System.ComponentModel.ISupportInitialize) this.PictureBox1).BeginInit();
			
			this.SuspendLayout();
			this.PictureBox1.Image = (global::System.Drawing.Image) resources.GetObject("PictureBox1.Image");
			this.PictureBox1.Location = new global::System.Drawing.Point(0, 1);
			this.PictureBox1.Name = "PictureBox1";
			this.PictureBox1.Size = new global::System.Drawing.Size(34, 33);
			this.PictureBox1.TabIndex = 0;
			this.PictureBox1.TabStop = false;
			this.lblMesg.AutoSize = true;
			this.lblMesg.Location = new global::System.Drawing.Point(40, 10);
			this.lblMesg.Name = "lblMesg";
			this.lblMesg.Size = new global::System.Drawing.Size(0, 13);
			this.lblMesg.TabIndex = 1;
			this.EndTimer.Enabled = true;
			this.EndTimer.Interval = 1000;
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new global::System.Drawing.Size(391, 34);
			this.Controls.Add(this.lblMesg);
			this.Controls.Add(this.PictureBox1);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMesg";
			this.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
			this.ShowInTaskbar = false;
			this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "frmMesg";
			this.TopMost = true;
			((global::System.ComponentModel.ISupportInitialize) this.PictureBox1).EndInit();
			
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		internal virtual global::System.Windows.Forms.PictureBox PictureBox1
		{
			[global::System.Diagnostics.DebuggerNonUserCode()]
			get 
			{
				return this._PictureBox1;
			}
			[global::System.Diagnostics.DebuggerNonUserCode()]
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set 
			{
				this._PictureBox1 = value;
			}
		}
		
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("lblMesg")]
		private global::System.Windows.Forms.Label _lblMesg;
		internal virtual global::System.Windows.Forms.Label lblMesg
		{
			[global::System.Diagnostics.DebuggerNonUserCode()]
			get 
			{
				return this._lblMesg;
			}
			[global::System.Diagnostics.DebuggerNonUserCode()]
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set 
			{
				this._lblMesg = value;
			}
		}
		
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("Timer")]
		private global::System.Windows.Forms.Timer _Timer;
		internal virtual global::System.Windows.Forms.Timer Timer
		{
			[global::System.Diagnostics.DebuggerNonUserCode()]
			get 
			{
				return this._Timer;
			}
			[global::System.Diagnostics.DebuggerNonUserCode()]
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set 
			{
				this._Timer = value;
			}
		}
		
		[global::System.Runtime.CompilerServices.AccessedThroughProperty("EndTimer")]
		private global::System.Windows.Forms.Timer _EndTimer;
		internal virtual global::System.Windows.Forms.Timer EndTimer
		{
			[global::System.Diagnostics.DebuggerNonUserCode()]
			get 
			{
				return this._EndTimer;
			}
			[global::System.Diagnostics.DebuggerNonUserCode()]
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set 
			{
				global::System.EventHandler value_Tick = new global::System.EventHandler(this.EndTimer_Tick);
				if (this._EndTimer != null)
				{
					this._EndTimer.Tick -= value_Tick;
				}
				this._EndTimer = value;
				if (this._EndTimer != null)
				{
					this._EndTimer.Tick += value_Tick;
				}
			}
		}
	}
}
