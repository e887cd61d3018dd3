[System.Serializable]
public abstract class BaseDTO : System.IEquatable<BaseDTO>
{
    /// <summary>
    /// Records left at the default -1 all compare equal to one another, because equality reads only
    /// this field.
    /// </summary>
    public int id = -1;
    public string title = string.Empty;

    public BaseDTO()
    { }

    public BaseDTO(int argId, string argTitle)
    {
        id = argId;
        title = argTitle;
    }

    public BaseDTO(BaseDTO other)
    {
        id = other.id;
        title = other.title;
    }

    public bool Equals(BaseDTO other)
    {
        if (System.Object.ReferenceEquals(other, null))
        {
            return false;
        }

        // Optimization for a common success case.
        if (System.Object.ReferenceEquals(other, this))
        {
            return true;
        }

        // Equals only if ID's are the same
        return id == other.id;
    }

    public override bool Equals(object obj)
    {
        // If parameter cannot be cast to BaseDTO return false.
        BaseDTO otherDTO = obj as BaseDTO;
        return Equals(otherDTO);
    }

    /// <summary>
    /// Hashes on id alone so records that are equal by id share a bucket; title plays no part.
    /// </summary>
    public override int GetHashCode()
    {
        return id.GetHashCode();
    }

    public override string ToString()
    {
        return "ID: " + id + ", Title: " + title;
    }

    // Definitions.
    public static bool operator ==(BaseDTO obj1, BaseDTO obj2)
    {
        // Check for same reference.
        if (System.Object.ReferenceEquals(obj1, obj2))
        {
            return true;
        }

        // Check for null references.
        if (System.Object.ReferenceEquals(obj1, null))
        {
            // Here obj2 is non-null. ReferenceEquals avoids recursing into this operator.
            return false;
        }

        // Compare contents.
        return obj1.Equals(obj2);
    }

    public static bool operator !=(BaseDTO obj1, BaseDTO obj2)
    {
        return !(obj1 == obj2);
    }
}
