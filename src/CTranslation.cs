using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SolvoTix
{
	/// <summary>
	/// The translation singleton: texts by id in the current language, from translations.tsv
	/// (a line per id, a column per language, the first line naming the languages).
	/// </summary>
	public class CTranslation
	{
		private static CTranslation instance;

		private readonly string[] languages;
		private readonly Dictionary<string, string[]> texts;
		private int languageIndex;

		public event Action<CTranslation> OnLanguageChanged;

		private CTranslation()
		{
			var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "translations.tsv"));
			languages = lines[0].Split('\t').Skip(1).ToArray();
			texts = lines.Skip(1).Select(l => l.Split('\t')).ToDictionary(c => c[0], c => c.Skip(1).ToArray());
		}

		public static bool instantiated => instance != null;

		public static CTranslation Instance => instance ??= new CTranslation();

		/// <summary>
		/// The id's text in the current language; an unknown id is shown as it is.
		/// </summary>
		public string GetText(string pId)
		{
			return texts.TryGetValue(pId, out var text) ? text[languageIndex] : pId;
		}

		public void SetLanguage(string pLanguage)
		{
			languageIndex = Array.IndexOf(languages, pLanguage);
			OnLanguageChanged?.Invoke(this);
		}
	}
}
