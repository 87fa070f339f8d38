using Dalberix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class I18NTests
{
	[Fact]
	public void CommonStringsFollowTheLanguageAndFallBackToEnglish()
	{
		chocoI18N.SetLanguage(eCHOCO_LANGUAGE.FR);
		Assert.Equal("La boutique n'est pas disponible.\nRéessayez plus tard.", chocoI18N.GetTextWithKey(chocoI18N.GetCommonPrefix(), "INAPP_MSG_STORE_FAILED"));
		// No Russian file ships: the default language (English) answers.
		chocoI18N.SetLanguage(eCHOCO_LANGUAGE.RU);
		Assert.Equal("The store is not available.\nPlease try again later.", chocoI18N.GetTextWithKey(chocoI18N.GetCommonPrefix(), "INAPP_MSG_STORE_FAILED"));
		chocoI18N.SetLanguage(eCHOCO_LANGUAGE.EN);
		// A dictionary with no fonts of its own (the e-mail module's) is let go.
		chocoI18N.RegisterDictionary("chocoEnterEmail", "chocoEnterEmail/text/email_", eCHOCO_LANGUAGE.EN);
		chocoI18N.UnregisterDictionary("chocoEnterEmail");
	}
}
