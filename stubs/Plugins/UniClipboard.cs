// Stand-in of the UniClipboard plug-in: the held text is the clipboard.

public static class UniClipboard
{
    private static string m_text = string.Empty;

    public static void SetText(string text)
    {
        m_text = text;
    }

    public static string GetText()
    {
        return m_text;
    }
}
