// a FolderSLE with its folder button
public class pbFolderSLE : FolderSLE
{
	public pbFolderSLE(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
	{
		// AssignImage creates the button and shrinks this field, so it needs the window the base
		// constructor built.
		this.AssignImage("FOLDER16");
	}
}
