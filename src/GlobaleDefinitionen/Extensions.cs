using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GlobaleDefinitionen.Extensions
{
    /// <summary>Erweiterungsmethoden für Listen, Texte und Datumswerte.</summary>
    public static class Extensions
    {
        /// <summary>true, wenn die Aufzählung nicht null ist und mindestens ein Element hat.</summary>
        public static bool HatElemente(this IEnumerable liste)
        {
            return liste != null && liste.Cast<object>().Any();
        }

        public static void AddRange<T>(this ICollection<T> liste, IEnumerable<T> elemente)
        {
            foreach (var element in elemente.ToList())
                liste.Add(element);
        }

        public static bool IsNullOrWhiteSpace(this string text)
        {
            return string.IsNullOrWhiteSpace(text);
        }

        public static DateTime SetzeZeitAufTagesAnfang(this DateTime datum)
        {
            return datum.Date;
        }

        public static DateTime SetzeZeitAufTagesEnde(this DateTime datum)
        {
            return datum.Date.AddDays(1).AddTicks(-1);
        }

        /// <summary>
        /// Formatiert eine Artikelnummer nach einem Muster, in dem jedes '#' für das nächste Zeichen
        /// der Nummer steht und jedes andere Zeichen eingefügt wird ("###-###" macht aus "123456"
        /// "123-456"). Ein leeres Muster lässt die Nummer wie sie ist; Zeichen, die über das Muster
        /// hinausgehen, werden angehängt.
        /// </summary>
        public static string FormatiereAus(this string artikelnummer, string format)
        {
            if (string.IsNullOrEmpty(artikelnummer) || string.IsNullOrEmpty(format))
                return artikelnummer;

            var ergebnis = new System.Text.StringBuilder();
            var position = 0;
            foreach (var zeichen in format)
            {
                if (position >= artikelnummer.Length)
                    break;
                ergebnis.Append(zeichen == '#' ? artikelnummer[position++] : zeichen);
            }

            return ergebnis.Append(artikelnummer.Substring(position)).ToString();
        }
    }
}
