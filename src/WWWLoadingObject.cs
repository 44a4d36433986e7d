using UnityEngine;

public enum WWWLoadingError
{
    None,
    WWWError
}

/// <summary>
/// The result WWWLoading hands to its callback.
/// </summary>
public class WWWLoadingObject
{
    public string key;
    public WWW www;
    public WWWLoadingError error;
}
