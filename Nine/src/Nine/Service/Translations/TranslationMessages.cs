/*
 * A translation request carries the text and target locale and declares TranslationResult as its
 * reply; the result holds the translated text and a success flag, and ToString returns that text,
 * which can be null.
 */
namespace Nine.Service.Translations
{
    public class Translate : IReturn<TranslationResult>
    {
        public string Text { get; set; }
        public string Locale { get; set; }
    }
    public class TranslationResult
    {
        public string TranslatedText { get; set; }
        public bool Succeeded { get; set; }

        public TranslationResult() { }
        public TranslationResult(string text, bool succeeded)
        {
            this.TranslatedText = text;
            this.Succeeded = succeeded;
        }

        public override string ToString()
        {
            return this.TranslatedText;
        }
    }
}
