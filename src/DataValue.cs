/// <summary>
/// A value that can be read, written, copied and cloned, with a tag that travels with it.
/// </summary>
internal abstract class DataValue
{
	private object tag;

	public object GetTag()
	{
		return tag;
	}

	public void SetTag(object value)
	{
		tag = value;
	}

	public abstract object ReadValue();

	public abstract void WriteValue(object obj);

	public abstract ValueKind Kind();

	public abstract DataValue CopyFrom(DataValue src);

	public abstract DataValue Clone();
}

internal enum ValueKind
{
	Struct,
	Object
}

/// <summary>
/// Holds a reference, or null.
/// </summary>
internal sealed class ObjectValue : DataValue
{
	private object value;

	public ObjectValue(object val)
	{
		value = val;
	}

	public object GetObject()
	{
		return value;
	}

	public override object ReadValue()
	{
		return GetObject();
	}

	public override void WriteValue(object obj)
	{
		value = obj;
	}

	public override ValueKind Kind()
	{
		return ValueKind.Object;
	}

	public override DataValue CopyFrom(DataValue src)
	{
		SetTag(src.GetTag());
		value = src.ReadValue();
		return this;
	}

	public override DataValue Clone()
	{
		ObjectValue clone = new ObjectValue(value);
		clone.SetTag(GetTag());
		return clone;
	}
}
