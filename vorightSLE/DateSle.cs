using XSharp;
using VO;

// the date field with its calendar button
public class DateSle : rightSLE
{
    public DateSle(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
    {
        this.FieldSpec = new __Usual(new FieldSpec(new HyperLabel(new __Symbol("DATE")), "D", 10, 0));
        this.AssignImage("DATE16");
    }
}
