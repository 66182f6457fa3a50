using Standard_Assets.Scripts;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Returns the key once for each source element whose keyString equals key and that reports itself
/// locked, calling UnlockNow on each such element.
/// </summary>
public static class ZaldefenExtensions {
    public static IEnumerable<string> UnlockByKey(this IEnumerable<IZaldefen> source, string key) {
      return source
        .Where(s => s.keyString == key && s.areYouLocked)
        .Do(s => s.UnlockNow())
        .Select(_ => key);
    }
}
