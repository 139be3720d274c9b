/*
 * Base for a selector that steps an index back or forth through componentTextKeys with wraparound,
 * shows the translated label of the chosen key and lets a subclass apply the choice in
 * RefreshComponent. Awake wires both buttons and the language event, which OnDestroy removes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SolvoTix
{
	public abstract class CSwitchButtonBase : CExtendedMonoBehaviour
	{
		[SerializeField] private Button previousButton;

		[SerializeField] private Button nextButton;
		[Tooltip("Textové pole, kde se bude vypisovat aktuální kvalita.")]
		[SerializeField] private Text currentComponentText;
		[SerializeField] [Tooltip("Klíče pro kvality texty v CTranslation.")] private string[] componentTextKeys;

		/// <summary>
		/// Starts at 0; Awake shows no label until UpdateComponent or RefreshComponentText runs.
		/// </summary>
		protected int currentComponentIndex;

		protected void Awake()
		{
			previousButton.onClick.AddListener(button_PreviousOption);
			nextButton.onClick.AddListener(button_NextOption);
			CTranslation.Instance.OnLanguageChanged += RefreshComponentText;
		}

		private void OnDestroy()
		{
			if (CTranslation.instantiated)
			{
				CTranslation.Instance.OnLanguageChanged -= RefreshComponentText;
			}
		}

		public void button_PreviousOption()
		{
			UpdateComponent(currentComponentIndex - 1);
		}

		public void button_NextOption()
		{
			UpdateComponent(currentComponentIndex + 1);
		}

		public void UpdateComponent(int pComponentIndex)
		{
			var Count = componentTextKeys.Length;
			// Wraps any index, negatives included, into 0..Count-1: with 3 keys, -1 gives ((-1 %
			// 3) + 3) % 3 = 2 and 3 gives 0. At least one key is needed, as Count 0 makes the
			// modulo throw.
			currentComponentIndex = ((pComponentIndex % Count) + Count) % Count;
			RefreshComponentText();
			RefreshComponent();
		}

		protected abstract void RefreshComponent();

		/// <summary>
		/// Refreshes component text on the canvas, it is also used as the handler for CTranslation.OnLanguageChanged
		/// </summary>
		public void RefreshComponentText(CTranslation pTranslationText = null)
		{
			currentComponentText.text = CTranslation.Instance.GetText(componentTextKeys[currentComponentIndex]);
		}
	}
}
