/*
 * Exposes application-wide Application, Computer, User, Forms and WebServices objects as static
 * properties. Each property reads from its own ThreadSafeObjectProvider, which creates the object
 * with new T() the first time a thread asks and keeps it in a thread-static field, so each thread
 * gets its own instance. MyForms builds frmMesg lazily whenever it is read, replaces it once the
 * previous form is disposed, and accepts only null as an assigned value. Its Create__Instance__
 * uses a per-thread table of types under construction to turn recursive creation of the same form
 * into an exception.
 */
namespace WaitForm.My
{
[global::Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute()]
[global::Microsoft.VisualBasic.HideModuleName()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
internal sealed class MyProject
{
	
	[global::Microsoft.VisualBasic.MyGroupCollection("System.Windows.Forms.Form", "Create__Instance__", "Dispose__Instance__", "My.MyProject.Forms")]
	[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class MyForms
	{
		/// <summary>
		/// Backing field for frmMesg; when it is null or disposed, the next read builds a new form.
		/// </summary>
		public global::WaitForm.frmMesg m_frmMesg;
		
		/// <summary>
		/// Per-thread set of form types under construction, created on first need; only the keys
		/// are used, and each is added with a null value.
		/// </summary>
		[global::System.ThreadStatic()]
		private static global::System.Collections.Hashtable m_FormBeingCreated;
		
		public global::WaitForm.frmMesg frmMesg
		{
			[global::System.Diagnostics.DebuggerNonUserCode()]
			get 
			{
				// Reading the property is enough to create the form, and the result is stored back
				// so later reads reuse it until it is disposed.
				this.m_frmMesg = Create__Instance__<global::WaitForm.frmMesg>(this.m_frmMesg);
				return this.m_frmMesg;
			}
			
			[global::System.Diagnostics.DebuggerNonUserCode()]
			set
			{
				// Assigning the current value does nothing, including null when no form exists
				// yet.
				if (value == this.m_frmMesg)
				{
					return;
				}
				if (value != null)
				{
					// Any non-null value is rejected, even a different form of the same type.
					throw new global::System.ArgumentException("Property can only be set to Nothing");
				}
				// Reached only when value is null and a form exists, so Dispose is never called on
				// null here.
				this.Dispose__Instance__<global::WaitForm.frmMesg>(ref this.m_frmMesg);
			}
		}
		
		[global::System.Diagnostics.DebuggerHidden()]
		private static T Create__Instance__<T>(T Instance) where T: global::System.Windows.Forms.Form, new()
		{
			// A disposed form is treated as missing and is replaced with a new one.
			if (Instance == null || Instance.IsDisposed)
			{
				if (m_FormBeingCreated != null)
				{
					// If this type is already being built on this thread, its construction has
					// read this property again, which would recurse without end, so it fails with
					// an exception instead.
					if (m_FormBeingCreated.ContainsKey(typeof(T)))
					{
						throw new global::System.InvalidOperationException(global::Microsoft.VisualBasic.CompilerServices.Utils.GetResourceString("WinForms_RecursiveFormCreate"));
					}
				}
				else
				{
					m_FormBeingCreated = new global::System.Collections.Hashtable();
				}
				// Marks T before construction; the check above keeps Hashtable.Add from meeting a
				// duplicate key.
				m_FormBeingCreated.Add(typeof(T), null);
				try
				{
					string text = null;
					try
					{
						return new T();
					}
					catch (global::System.Reflection.TargetInvocationException ex) when (ex.InnerException != null)
					{
						// Exceptions wrapped in a TargetInvocationException with an inner
						// exception are rethrown as InvalidOperationException. Its message
						// includes the inner message, and the original is kept as the inner
						// exception.
						text = global::Microsoft.VisualBasic.CompilerServices.Utils.GetResourceString("WinForms_SeeInnerException", new string[]
						{
							ex.InnerException.Message
						});
						throw new global::System.InvalidOperationException(text, ex.InnerException);
					}
				}
				finally
				{
					// Runs whether construction succeeded or threw, so a failed constructor does
					// not leave T marked and the form can be built again later on this thread.
					m_FormBeingCreated.Remove(typeof(T));
				}
			}
			return Instance;
		}
		
		[global::System.Diagnostics.DebuggerHidden()]
		private void Dispose__Instance__<T>(ref T instance) where T: global::System.Windows.Forms.Form
		{
			// The ref parameter lets this clear the caller's field after disposal, so the next
			// read of the property builds a fresh form.
			instance.Dispose();
			instance = default;
		}
		[global::System.Diagnostics.DebuggerHidden(), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public MyForms() : base()
		{
		}
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override bool Equals(object o)
		{
			return base.Equals(o);
		}
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		internal new global::System.Type GetType()
		{
			return typeof(MyProject.MyForms);
		}
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override string ToString()
		{
			return base.ToString();
		}
	}
	
	/// <summary>
	/// Declares no services; its helpers create on null and clear the reference on dispose without
	/// calling Dispose.
	/// </summary>
	[global::Microsoft.VisualBasic.MyGroupCollection("System.Web.Services.Protocols.SoapHttpClientProtocol", "Create__Instance__", "Dispose__Instance__", "")]
	[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class MyWebServices
	{
		
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerHidden()]
		public override bool Equals(object o)
		{
			return base.Equals(o);
		}
		
		[global::System.Diagnostics.DebuggerHidden()]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		[global::System.Diagnostics.DebuggerHidden()]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		internal new global::System.Type GetType()
		{
			return typeof(MyProject.MyWebServices);
		}
		
		[global::System.Diagnostics.DebuggerHidden()]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override string ToString()
		{
			return base.ToString();
		}
		
		[global::System.Diagnostics.DebuggerHidden()]
		private static T Create__Instance__<T>(T instance) where T : new()
		{
			if (instance == null)
			{
				return new T();
			}
			return instance;
		}
		
		[global::System.Diagnostics.DebuggerHidden()]
		private void Dispose__Instance__<T>(ref T instance)
		{
			instance = default;
		}
		
		[global::System.Diagnostics.DebuggerHidden()]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public MyWebServices() : base()
		{
		}
	}
	
	[global::System.Runtime.InteropServices.ComVisible(false)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class ThreadSafeObjectProvider<T> where T: new()
	{
		/// <summary>
		/// ThreadStatic on a static field of a generic class gives one slot per closed type per
		/// thread, so each T has its own value on each thread, and every new thread starts from
		/// null.
		/// </summary>
		[global::System.ThreadStatic()]
		private static T m_ThreadStaticValue;
		
		internal T GetInstance
		{
			[global::System.Diagnostics.DebuggerHidden()]
			get 
			{
				// No lock is needed here because the slot is never shared between threads.
				if (ThreadSafeObjectProvider<T>.m_ThreadStaticValue == null)
				{
					ThreadSafeObjectProvider<T>.m_ThreadStaticValue = new T();
				}
				return ThreadSafeObjectProvider<T>.m_ThreadStaticValue;
			}
		}
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.DebuggerHidden()]
		public ThreadSafeObjectProvider() : base()
		{
		}
	}
	
	[global::System.ComponentModel.Design.HelpKeyword("My.Application")]
	internal static MyApplication Application
	{
		[global::System.Diagnostics.DebuggerHidden()]
		get 
		{
			// Main runs the MyApplication of the thread it executes on; another thread reading
			// this property gets a separate, unstarted instance.
			return MyProject.m_AppObjectProvider.GetInstance;
		}
	}
	
	[global::System.ComponentModel.Design.HelpKeyword("My.Computer")]
	internal static MyComputer Computer
	{
		[global::System.Diagnostics.DebuggerHidden()]
		get 
		{
			return MyProject.m_ComputerObjectProvider.GetInstance;
		}
	}
	/// <summary>
	/// The provider objects carry no state of their own; the values live in the thread-static field
	/// of each closed provider type.
	/// </summary>
	private static readonly MyProject.ThreadSafeObjectProvider<global::WaitForm.My.MyComputer> m_ComputerObjectProvider = new MyProject.ThreadSafeObjectProvider<MyComputer>();
	private static readonly MyProject.ThreadSafeObjectProvider<global::WaitForm.My.MyApplication> m_AppObjectProvider = new MyProject.ThreadSafeObjectProvider<MyApplication>();
	
	[global::System.ComponentModel.Design.HelpKeyword("My.User")]
	internal static global::Microsoft.VisualBasic.ApplicationServices.User User
	{
		[global::System.Diagnostics.DebuggerHidden()]
		get 
		{
			return MyProject.m_UserObjectProvider.GetInstance;
		}
	}
	private static readonly MyProject.ThreadSafeObjectProvider<global::Microsoft.VisualBasic.ApplicationServices.User> m_UserObjectProvider = new MyProject.ThreadSafeObjectProvider<global::Microsoft.VisualBasic.ApplicationServices.User>();
	
	[global::System.ComponentModel.Design.HelpKeyword("My.Forms")]
	internal static MyForms Forms
	{
		[global::System.Diagnostics.DebuggerHidden()]
		get 
		{
			// Since MyForms is per thread, a frmMesg reached from another thread is a separate
			// form.
			return MyProject.m_MyFormsObjectProvider.GetInstance;
		}
	}
	private static MyProject.ThreadSafeObjectProvider<global::WaitForm.My.MyProject.MyForms> m_MyFormsObjectProvider = new MyProject.ThreadSafeObjectProvider<MyProject.MyForms>();
	
	[global::System.ComponentModel.Design.HelpKeyword("My.WebServices")]
	internal static MyWebServices WebServices
	{
		[global::System.Diagnostics.DebuggerHidden()]
		get 
		{
			return MyProject.m_MyWebServicesObjectProvider.GetInstance;
		}
	}
	private static readonly MyProject.ThreadSafeObjectProvider<global::WaitForm.My.MyProject.MyWebServices> m_MyWebServicesObjectProvider = new MyProject.ThreadSafeObjectProvider<MyProject.MyWebServices>();
}
}
