/*
 * Drives one player's preview panel on a setup page, made of a model view, a name field and an AI
 * difficulty button. Awake looks these children up by path, and the player type then decides which
 * of them are visible and editable. Appearance updates pass straight to the ModelShowCtrl. The
 * difficulty cycles from 1 to 9 and is reported through onAiLevelChanged, and player 1's name is
 * read from and written to the saved settings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Audio;

namespace UI.MainUI
{
    public class PlayerShowCtrl : MonoBehaviour
    {
        /// <summary>
        /// Called with the new level only when the difficulty button is pressed. updateAiLevel does
        /// not call it.
        /// </summary>
        public System.Action<int> onAiLevelChanged;
        

        /// <summary>
        /// Difficulty level in the range 1 to 9, starting at 4.
        /// </summary>
        private int aiLevel = 4;


        public PlayerType playerType;

        private ModelShowCtrl modelShowCtrl;

        private Text aiText;

        private InputField playerName;

        // Use this for initialization
        void Awake()
        {
            // Transform.Find returns null for a missing path, so a renamed child makes these
            // lookups throw.
            this.modelShowCtrl = this.transform.Find("ModelShow").GetComponent<ModelShowCtrl>();
            this.aiText = this.transform.Find("AIText/Button/Text").GetComponent<Text>();
            this.playerName = this.transform.Find("Name").GetComponent<InputField>();
        }

        void Start()
        {
            // Any panel other than player 1 has its model turned to face the other way.
            if (this.playerType != PlayerType.Player1)
            {
                modelShowCtrl.changeDirection();
            }
            changePlayerType();
        }


        /// <summary>
        /// Re-reads player 1's saved name each time the panel is shown, so an edit made elsewhere
        /// appears.
        /// </summary>
        void OnEnable()
        {
            if (this.playerType == PlayerType.Player1)
            {
                refreshPlayerName();
            }
        }

        public void changeAiLevel()
        {
            // The level steps up by one and wraps after 9, so 9 goes back to 1.
            aiLevel = aiLevel + 1;
            if (aiLevel > 9)
            {
                aiLevel = 1;
            }
            this.aiText.text = "LV" + aiLevel;
            AudioManager.Instance.PlayAudioEffect("click");
            if (onAiLevelChanged != null)
            {
                onAiLevelChanged(aiLevel);
            }

        }

        public void updateAiLevel(int aiLevel)
        {
            // Only the computer panel accepts a level pushed in. The label is updated but
            // onAiLevelChanged is not raised, so syncing from elsewhere does not loop back.
            if (this.playerType != PlayerType.AI)
            {
                return;
            }
            this.aiLevel = aiLevel;
            this.aiText.text = "LV" + this.aiLevel;
        }

        public void updateWeapon(int weaponNum)
        {
            this.modelShowCtrl.updateWeapon(weaponNum);
        }

        public void updateSkinColor(int skinColorId)
        {
            this.modelShowCtrl.updateSkinColor(skinColorId);
        }

        public void updateHeaderImage(int headerImage)
        {
            this.modelShowCtrl.updateHeaderImage(headerImage);
        }

        public void updateBattleSuit(int suitId)
        {
            this.modelShowCtrl.updateBattleSuit(suitId);
        }

        public ModelShowCtrl getModel()
        {
            return this.modelShowCtrl;
        }

        public void setSkinColorChanged(System.Action<int> onSkinColorChanged)
        {
            // Replaces any earlier colour handler on the model rather than adding to it.
            this.modelShowCtrl.onColorChanged = onSkinColorChanged;
        }

        public void setPlayerType(PlayerType playerType)
        {
            this.playerType = playerType;
            changePlayerType();
        }

        /// <summary>
        /// Player1 gets its editable saved name with the field background and no difficulty label.
        /// Player2 gets a fixed localized name that cannot be edited, with the field background
        /// hidden. The computer side hides the name field and shows the difficulty label instead.
        /// </summary>
        private void changePlayerType()
        {
            switch (this.playerType)
            {
                case PlayerType.Player1:
                    this.playerName.gameObject.SetActive(true);
                    this.playerName.interactable = true;
                    this.transform.Find("AIText").gameObject.SetActive(false);
                    this.playerName.GetComponent<Image>().enabled = true;
                    refreshPlayerName();
                    break;
                case PlayerType.Player2:
                    this.playerName.gameObject.SetActive(true);
                    this.playerName.text = Lean.Localization.LeanLocalization.GetTranslationText("UI/Player2");
                    this.playerName.interactable = false;
                    this.transform.Find("AIText").gameObject.SetActive(false);
                    this.playerName.GetComponent<Image>().enabled = false;
                    break;
                case PlayerType.AI:
                    this.playerName.gameObject.SetActive(false);
                    this.transform.Find("AIText").gameObject.SetActive(true);
                    break;
            }
        }

        public int getAiLevel()
        {
            return this.aiLevel;
        }



        public void inputNameEnd ()
        {
            // Whatever text the field holds is saved, including the localized default if the saved
            // name was empty and left unchanged.
            SaveData.getInstance().settingSaveData.name = this.playerName.text;
            SaveData.getInstance().save();
        }

        private void refreshPlayerName()
        {
            string name = SaveData.getInstance().settingSaveData.name;
            // An empty saved name shows the localized player 1 label instead.
            if (name == "")
            {
                name = Lean.Localization.LeanLocalization.GetTranslationText("UI/Player1");

            }
            this.playerName.text = name;
        }
    }
}
