/// <summary>
/// Holds a boxed value-type instance or null as a DataValue whose Kind is Struct; the constructor
/// and SetValue throw ArgumentException for any reference-type value, and ReadValue and WriteValue
/// pass through to them. CopyFrom first copies the source's tag. For a Struct source, when the
/// current value is a non-null, non-primitive, non-enum box whose type accepts the source value,
/// each instance field that GetFields returns is copied by reflection into the existing box,
/// updating it in place; otherwise the value is replaced. Object sources supply GetObject, and
/// others supply ReadValue. Clone shares the same box and tag.
/// </summary>
internal sealed class ObjectHolder : DataValue
{
	private object value;

	public ObjectHolder(object val)
	{
		if (val != null && !(val is System.ValueType))
		{
			throw new System.ArgumentException();
		}
		value = val;
	}

	public object GetValue()
	{
		return value;
	}

	public void SetValue(object val)
	{
		if (val != null && !(val is System.ValueType))
		{
			throw new System.ArgumentException();
		}
		value = val;
	}

	public override object ReadValue()
	{
		return GetValue();
	}

	public override void WriteValue(object obj)
	{
		SetValue(obj);
	}

	public override ValueKind Kind()
	{
		return ValueKind.Struct;
	}

	public override DataValue CopyFrom(DataValue src)
	{
		SetTag(src.GetTag());
		switch (src.Kind())
		{
		case ValueKind.Struct:
			if (GetValue() != null)
			{
				object other = ((ObjectHolder)src).GetValue();
				System.Type type = GetValue().GetType();
				if (other != null && !type.IsPrimitive && !type.IsEnum && type.IsAssignableFrom(other.GetType()))
				{
					System.Reflection.FieldInfo[] fields = type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy | System.Reflection.BindingFlags.GetField | System.Reflection.BindingFlags.SetField);
					foreach (System.Reflection.FieldInfo field in fields)
					{
						field.SetValue(GetValue(), field.GetValue(other));
					}
				}
				else
				{
					SetValue(other);
				}
			}
			else
			{
				SetValue(((ObjectHolder)src).GetValue());
			}
			break;
		case ValueKind.Object:
			SetValue(((ObjectValue)src).GetObject());
			break;
		default:
			SetValue(src.ReadValue());
			break;
		}
		return this;
	}

	public override DataValue Clone()
	{
		ObjectHolder clone = new ObjectHolder(value);
		clone.SetTag(GetTag());
		return clone;
	}
}
