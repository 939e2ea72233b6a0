/// <summary>
/// The notice service's client side: its log prefix and the notice it answers with.
/// </summary>
public static class NoticeClient
{
    public const string LOG_PREFIX = "[Notice] ";
}

[System.Serializable]
public class NoticeConfig
{
    public string notice;
}
