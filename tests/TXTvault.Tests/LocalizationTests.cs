using System.Collections;
using System.Globalization;
using System.Linq;
using System.Resources;
using TXTvault.Localization;
using Xunit;

namespace TXTvault.Tests;

public class LocalizationTests
{
    [Theory]
    [InlineData("it-IT")]
    [InlineData("ro-RO")]
    public void EveryKeyIsTranslated(string name)
    {
        // The program switches to it-IT or ro-RO, whose strings come from the it and ro resources.
        CultureInfo culture = new CultureInfo(name);
        ResourceSet english = i18n.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false);
        ResourceSet translated = i18n.ResourceManager.GetResourceSet(culture.Parent, true, false);
        foreach (DictionaryEntry entry in english)
        {
            Assert.False(string.IsNullOrEmpty(translated.GetString((string)entry.Key)), (string)entry.Key);
        }

        // MessageDialog tells a message's kind by comparing its title with these four.
        i18n.Culture = culture;
        Assert.Equal(translated.GetString("Warning"), i18n.Warning);
        Assert.Equal(4, new[] { i18n.Warning, i18n.Failed, i18n.Success, i18n.Confirmation }.Distinct().Count());
    }
}
