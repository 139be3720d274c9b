using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SolvoTix
{
	/// <summary>
	/// Button component which turns on after given amount of time. It must be attached
	/// on the same GameObject as a Button component.
	/// This component changes text of the assigned Text component to time remaining.
	/// When timer runs out, it makes the button interactable and changes Text's text to given text.
	/// </summary>
	[RequireComponent(typeof(Button))]
	public class CHourBonusButton : CEventController
	{
		[Tooltip ("Povinné! Button, na kterém tato komponenta je")]
		[SerializeField] private Button thisButton;

		[Tooltip ("Povinné! Text, kde se zobrazí zbývající čas")]
		[SerializeField] private Text timeText;

		[Tooltip ("Povinné! Id textu (v CTextTranslation), který se zobrazí po skončení odpočtu")]
		[SerializeField] private string finalTextId;

		[Tooltip ("Nepovinné. Animátor tlačítka")]
		[SerializeField] private CScaleAnimationComponent scaleAnimation;
		
		private string finalText;
		
		
		[Tooltip("Zobrazení části času. Kombinace showHours=true, showMinutes=false showSeconds=true nedává smysl a nezobrazí se správně.")]
		[SerializeField] private bool showHours = true, showMinutes = true, showSeconds = true;
		
		#region Unity events
		protected void OnEnable()
		{
			if (scaleAnimation == null)
			{
				// Falls back to a component on the same GameObject, so the animator need not be
				// wired in the Inspector; it may still be null, which StartAnimation and
				// StopAnimation tolerate.
				scaleAnimation = GetComponent<CScaleAnimationComponent>();
			}
			StopAnimation();
			thisButton.interactable = false;
			// The translated text is fetched each time the object is enabled, so a language change
			// made while it was disabled is picked up on re-enable.
			finalText= CTranslation.Instance.GetText(finalTextId);
			CTranslation.Instance.OnLanguageChanged += OnLanguageChanged;
			if (eventTimeData.Length == 0)
			{
				// Gives the timer a default key when none is set, so every button left without a
				// key shares the "hourButton" timer.
				eventTimeData = "hourButton";
			}

			// A countdown already past its end finishes at once instead of starting a new timer.
			if (GetRemainingTime < 0)
			{
				OnCountdownFinished();
			}
			else
			{
				StartEventTimer(OnCountdownFinished, true);
			}

			// The coroutine stops when the object is disabled, and OnEnable starts a new one, so
			// only one refresh loop runs at a time.
			StartCoroutine(UpdateTextEverySecond());
		}

		protected void OnDisable()
		{
			if (CTranslation.instantiated)
			{
				CTranslation.Instance.OnLanguageChanged -= OnLanguageChanged;
			}
		}

		private void Start()
		{
			UpdateText();
		}
	
		#endregion

		/// <summary>
		/// Called when countdown finishes
		/// </summary>
		protected virtual void OnCountdownFinished()
		{
			StartAnimation();
			thisButton.interactable = true;
			UpdateText();
		}
		
		#region Utility methods
		public void ResetClickAction()
		{
			StopAnimation();
			thisButton.interactable = false;
			StartEventTimer(OnCountdownFinished, true);
			UpdateText();
		}
		
		private IEnumerator UpdateTextEverySecond()
		{
			while (true)
			{
				UpdateText();
				yield return new WaitForSeconds(1);
			}
		}
		
		/// <summary>
		/// Method for updating current remaining time in textComponent
		/// </summary>

		public void UpdateText()
		{
			// Only the Hours component is shown, not TotalHours, so at 25 hours remaining the text
			// reads 01:00:00.
			TimeSpan secondsLeft = TimeSpan.FromSeconds(GetRemainingTime);
			string toText=finalText;
			// At zero or less remaining, the translated final text replaces the countdown.
			if (secondsLeft.TotalSeconds > 0)
			{
				toText = string.Empty;
				if(showHours)
				{
					// D2 pads to two digits, so 5 hours, 3 minutes and 9 seconds shows as
					// 05:03:09.
					toText += string.Format("{0:D2}", secondsLeft.Hours);
				}
				if(showHours && showMinutes)
				{
					toText += ":";
				}
				if(showMinutes)
				{
					toText += string.Format("{0:D2}", secondsLeft.Minutes);
				}
				if(showMinutes && showSeconds)
				{
					toText += ":";
				}
				if(showSeconds)
				{
					toText += string.Format("{0:D2}", secondsLeft.Seconds);
				}
			}

			timeText.text = toText;
		}


		private void OnLanguageChanged(CTranslation t)
		{
			finalText = CTranslation.Instance.GetText(finalTextId);
		}

		
		private void StartAnimation()
		{
			if (scaleAnimation == null)
			{
				return;
			}
			scaleAnimation.StartPulse();
		}
		private void StopAnimation()
		{
			if (scaleAnimation == null)
			{
				return;
			}
			scaleAnimation.StopPulse();
		}
		
		#endregion
		
		
	}
}
