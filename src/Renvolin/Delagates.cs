using System;

namespace Renvolin {
    /// <summary>
    /// Delegate for updating a text together with a link.
    /// </summary>
    public delegate void UpdateStringHyperLink(string text, string link);

    /// <summary>
    /// Delegate for typical string updates. 
    /// </summary>
    public delegate void UpdateString(string newString);

    /// <summary>
    /// Delegate for updating the status bar
    /// </summary>
    public delegate void UpdateStatusBarDelegate(int percentUpdate);
}
