// Stand-in for System.Data.Entity.Design.PluralizationServices.PluralizationService of the .NET Framework,
// written for this project because Mono does not ship that assembly. English words are handed on to Humanizer.
using System.Globalization;
using Humanizer;

namespace System.Data.Entity.Design.PluralizationServices
{
    /// <summary>Turns English words into their singular form.</summary>
    public abstract class PluralizationService
    {
        /// <summary>The culture of the service.</summary>
        public CultureInfo Culture { get; protected set; }

        /// <summary>Creates the service for a culture; only English is supported.</summary>
        public static PluralizationService CreateService(CultureInfo culture)
        {
            if (culture.TwoLetterISOLanguageName != "en")
            {
                throw new NotSupportedException("Only English pluralization is supported.");
            }

            return new EnglishPluralizationService { Culture = culture };
        }

        /// <summary>Gets the singular form of a word.</summary>
        public abstract string Singularize(string word);

        /// <summary>
        /// Only Singularize is declared in this stub; the .NET Framework class also declares
        /// Pluralize, IsPlural and IsSingular.
        /// </summary>
        private sealed class EnglishPluralizationService : PluralizationService
        {
            public override string Singularize(string word)
            {
                return word.Singularize(inputIsKnownToBePlural: false);
            }
        }
    }
}
