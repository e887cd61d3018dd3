/// <summary>
/// One HTTP request header, name and value, as handed to WWW.
/// </summary>
public class WWWHeader
{
    public string name;
    public string value;

    public WWWHeader(string name, string value)
    {
        this.name = name;
        this.value = value;
    }
}
