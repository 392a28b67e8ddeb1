// A debuff on a unit's attribute: the same bookkeeping as a buff, kept in its own list.
public class AttributeDecrement : AttributeIncrement
{
}
