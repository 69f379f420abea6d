/// <summary>
/// Holds an integer number that can be changed and an owner that is fixed at construction.
/// Equality, operators, hashing and the text form all use only the number, so two tickets with
/// different owners but the same number are equal.
/// </summary>
internal sealed class Ticket
{
    private readonly FilterType _owner;
    private int _number;

    public Ticket(int number, FilterType owner)
    {
        _number = number;
        _owner = owner;
    }

    public FilterType GetOwner()
    {
        return _owner;
    }

    public int GetNumber()
    {
        return _number;
    }

    /// <summary>
    /// The hash code follows the number, so a ticket used as a dictionary key or set member must
    /// not be renumbered while stored there.
    /// </summary>
    public void SetNumber(int number)
    {
        _number = number;
    }

    public override bool Equals(object obj)
    {
        return obj is Ticket && IsSameAs((Ticket)obj);
    }

    public bool IsSameAs(Ticket other)
    {
        return other._number == _number;
    }

    public static bool operator ==(Ticket lhs, Ticket rhs)
    {
        // If both sides are null, this returns true before the null check below.
        if (ReferenceEquals(lhs, rhs))
        {
            return true;
        }
        if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null))
        {
            return false;
        }
        return lhs.IsSameAs(rhs);
    }

    public static bool operator !=(Ticket lhs, Ticket rhs)
    {
        return !(lhs == rhs);
    }

    public override int GetHashCode()
    {
        return _number.GetHashCode();
    }

    public override string ToString()
    {
        return _number.ToString();
    }
}
