namespace Evtavo;

/// <summary>
/// Navigation parameter of SecondaryPage: the key (view model full name) of the page to show inside
/// it and that page's own navigation parameter.
/// </summary>
public class SecondaryParam
{
    public string PageKey { get; }

    public object? Parameter { get; }

    public SecondaryParam(string pageKey, object? parameter)
    {
        PageKey = pageKey;
        Parameter = parameter;
    }
}
