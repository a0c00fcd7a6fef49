/*
 * Helper component that moves transforms over time, forces UI layout rebuilds, maps two-character
 * card codes to sprites held by CardManager, and reports device details. The public move and
 * layout methods only start coroutines on this instance, so they return at once and the work
 * finishes in later frames; deactivating or destroying this GameObject stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Utility : Singleton<Utility>
{
	#region Move Object

	public void MoveObject(Transform obj, Vector3 fromPos, Vector3 toPos, float time)
	{
		StartCoroutine(MoveObjectSmoothly(obj, fromPos, toPos, time));
	}

	public void MoveObject(Transform obj, Vector3 targetPositionCoordinates, float time)
	{
		// Starts from the object's position at call time.
		StartCoroutine(MoveObjectSmoothly(obj, obj.position, targetPositionCoordinates, time));
	}

	#endregion

	#region ScrollRect

	public void SetScrollPositionAtBottom(ScrollRect myScrollRect)
	{
		// For a ScrollRect, a vertical normalized position of 0 is the bottom edge and 1 the top.
		myScrollRect.verticalNormalizedPosition = 0;
	}

	#endregion

	#region Card

	/// <summary>
	/// Expects a rank character then a suit character, e.g. "AS" gives index 12 in spadesCardsList
	/// and "2H" index 0 in heartsCardsList; characters past the second are ignored and a shorter
	/// string throws.
	/// </summary>
	public Sprite GetCard(string card)
	{
		string cardRank = card.Substring(0, 1);
		string cardSuit = card.Substring(1, 1);
		PokerCardSuit suit = cardSuit.ToEnum<PokerCardSuit>();
		int rank = GetCardRank(cardRank);

		switch (suit)
		{
			case PokerCardSuit.S:
				return CardManager.Instance.spadesCardsList[rank];
			case PokerCardSuit.D:
				return CardManager.Instance.diamondsCardsList[rank];
			case PokerCardSuit.H:
				return CardManager.Instance.heartsCardsList[rank];
			case PokerCardSuit.C:
				return CardManager.Instance.clubsCardsList[rank];
			default:
				return null;
		}
	}

	#endregion

	#region GameProperties

	public string GetDeviceId()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	public string GetCurrentPlatformName()
	{
		return Application.platform.ToString();
	}

	#endregion

	#region PRIVATE_METHODS

	/// <summary>
	/// Zero-based indices run from 2 up to ace: digits subtract 2, so "9" gives 7, and T, J, Q, K,
	/// A give 8 to 12; any other letter makes int.Parse throw.
	/// </summary>
	private static int GetCardRank(string rank)
	{
		int rankValue = 0;

		if (rank.Equals("A"))
		{
			rankValue = 12;
		}
		else if (rank.Equals("K"))
		{
			rankValue = 11;
		}
		else if (rank.Equals("Q"))
		{
			rankValue = 10;
		}
		else if (rank.Equals("J"))
		{
			rankValue = 9;
		}
		else if (rank.Equals("T"))
		{
			rankValue = 8;
		}
		else
		{
			rankValue = int.Parse(rank) - 2;
		}

		return rankValue;
	}

	#endregion

	#region CanvasUpdate
	public void ForceUpdateCanvasHorizontal(ContentSizeFitter contentSizeFitter)
	{
		StartCoroutine(ForceUpdateCanvasHorizontalIE(contentSizeFitter));
	}

	public void ForceUpdateCanvasVertical(ContentSizeFitter contentSizeFitter)
	{
		StartCoroutine(ForceUpdateCanvasVerticalIE(contentSizeFitter));
	}

	public void ForceUpdateCanvasVerticalAndHorizontal(ContentSizeFitter contentSizeFitter)
	{
		StartCoroutine(ForceUpdateCanvasVerticalAndHorizontalIE(contentSizeFitter));
	}
	#endregion
	#region COROUTINES

	IEnumerator MoveObjectSmoothly(Transform obj, Vector3 fromPos, Vector3 toPos, float time)
	{
		for (float i = 0; i < 1;)
		{
			// Progress grows by deltaTime/time each frame, so with time 2 at 60 frames per second
			// it takes about 120 frames; Lerp clamps t to 1, so the last frame lands exactly on
			// toPos.
			i += Time.deltaTime * (1f / time);
			obj.position = Vector3.Lerp(fromPos, toPos, i);
			yield return 0;
		}
	}

	IEnumerator ForceUpdateCanvasHorizontalIE(ContentSizeFitter contentSizeFitter)
	{
		// Waiting for the frame's end lets its UI changes settle before canvases are forced and
		// the layout rebuilt, so sizes are current when the coroutine ends.
		yield return new WaitForEndOfFrame();
		Canvas.ForceUpdateCanvases();
		contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
		contentSizeFitter.SetLayoutHorizontal();
		LayoutRebuilder.ForceRebuildLayoutImmediate(contentSizeFitter.transform as RectTransform);
		Canvas.ForceUpdateCanvases();
	}

	IEnumerator ForceUpdateCanvasVerticalIE(ContentSizeFitter contentSizeFitter)
	{
		yield return new WaitForEndOfFrame();
		Canvas.ForceUpdateCanvases();
		contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		contentSizeFitter.SetLayoutHorizontal();
		LayoutRebuilder.ForceRebuildLayoutImmediate(contentSizeFitter.transform as RectTransform);
		Canvas.ForceUpdateCanvases();
	}

	IEnumerator ForceUpdateCanvasVerticalAndHorizontalIE(ContentSizeFitter contentSizeFitter)
	{
		yield return new WaitForEndOfFrame();
		Canvas.ForceUpdateCanvases();
		contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
		contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
		contentSizeFitter.SetLayoutHorizontal();
		contentSizeFitter.SetLayoutVertical();
		LayoutRebuilder.ForceRebuildLayoutImmediate(contentSizeFitter.transform as RectTransform);
		Canvas.ForceUpdateCanvases();
	}
	#endregion
}
