/*
 * Supplies a Computer type built on the Visual Basic Computer object; it adds no members, and
 * MyProject creates one per thread through a provider.
 */
namespace WaitForm.My
{
[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
internal class MyComputer : global::Microsoft.VisualBasic.Devices.Computer
{
	[global::System.Diagnostics.DebuggerHidden()]
	[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
	public MyComputer() : base()
	{
	}
}
}
