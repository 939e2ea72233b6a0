/*
 * Serializable bundle of player settings and duel data for each mode. The three duel sections are
 * created with the object, so a fresh instance never holds null for them, and audio, music and ads
 * start enabled.
 */
using UnityEngine;
using Duel;

namespace Common
{
	[System.Serializable]
	public class SettingSaveData
	{
		[SerializeField] public bool canComment;
        [SerializeField] public bool hasCommented;

        [SerializeField] public string language;

        [SerializeField] public FunPatternDuelData funDuelData = new FunPatternDuelData();
		[SerializeField] public LevelPatternDuelData levelDuelData = new LevelPatternDuelData();
        [SerializeField] public RankPatternDuelData rankDuelData = new RankPatternDuelData();

        [SerializeField] public bool audioOn = true;
        [SerializeField] public bool bgmOn = true;
        [SerializeField] public bool adsOn = true;
		[SerializeField] public bool isLeftCtrl = false;

        [SerializeField] public string name;
	}
}
