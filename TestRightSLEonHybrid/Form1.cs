using XSharp;

namespace TestRightSLEonHybrid
{
	// the Windows Forms MDI form that shows the VO dialog in a child window
	public class Form1 : System.Windows.Forms.Form
	{
		public Form1()
		{
			this.Text = "rightSLE on Windows Forms";
			this.IsMdiContainer = true;
			this.ClientSize = new System.Drawing.Size(640, 420);
		}

		protected override void OnShown(System.EventArgs e)
		{
			// OnShown runs once the MDI form is visible, so the dialog gets a live MDI parent.
			base.OnShown(e);
			VOTools.ShowVODialogWindow(this, new VODialog(null, __Usual._NIL));
		}
	}
}
