/*
 * Creates and maintains a floating name label for a player's entity. assignTeam must run first. It
 * instantiates the nametag prefab under the entity's NametagPos child, colors the text and a faint
 * background by team, and hands the prefab's PlayerInfoPanel to the entity. It also schedules
 * doUpdate every updateFreq seconds. doUpdate blanks the label for hidden bots, once the show
 * countdown runs out, or when the entity is off camera; otherwise it shows the nickname.
 */
using UnityEngine;
using UnityEngine.UI;
using FENTEDOR;

namespace FENTEDOR {
    public class Nametag : MonoBehaviour {
        /// <summary>
        /// Seconds between doUpdate calls; this also sets how much the countdown drops per call.
        /// </summary>
        float updateFreq = 1f;

        /// <summary>
        /// Countdown in seconds while the name stays visible when nicknames are not always shown.
        /// </summary>
        public float cShowName { get; private set; }

        public Text nameText { get; private set; }

        GameObject nameTextObj;
        Transform tf, camTF;
        RectTransform rectTF;

        Player player;

        Image bgImg;
        /// <summary>
        /// Remembered so that hiding and re-showing the label restores the prefab's own background
        /// setting.
        /// </summary>
        bool origBGenabled;

        string teamName = "";

        private void OnDestroy() {
            if (nameText)
                Destroy(nameText.gameObject);
        }

        void doUpdate() {
            // Without a text label, for example when NametagPos was missing, updates do nothing.
            if (nameText == null)
                return;

            // With bot names hidden, a bot's tag is blanked and never updated again.
            if (player.isBot && GameData.s.settings.hideBotNames) {
                nameText.text = "";
                bgImg.enabled = false;
                return;
            }

            // The countdown applies unless all nicknames are always shown, or this is a bot with
            // bot names always shown. With cShowName 3 and updateFreq 1, the name shows for three
            // more updates and then blanks.
            if (!GameData.s.settings.alwaysShowNicknames && (!player.isBot || !GameData.s.settings.alwaysShowBotNames)) {
                if (cShowName > 0f)
                    cShowName -= updateFreq;
                else {
                    nameText.text = "";
                    bgImg.enabled = false;
                    return;
                }
            }

            // if not active
            if (player.curEntity != null && !player.curEntity.isInCamView) {
                nameText.text = "";
                bgImg.enabled = false;
                return;
            }

            nameText.text = player.nickname;
            bgImg.enabled = origBGenabled;
        }

        public void assignTeam(TeamName _teamName, PlayerEntity pentity) {

            print("assignTeam: " + _teamName + " to:" + pentity);

            tf = transform;
            player = pentity.ownerPlayer;

            // The main camera transform is cached only if one exists at assignment time.
            if (camTF == null)
                if (Camera.main != null)
                    camTF = Camera.main.transform;

            teamName = _teamName.ToString().ToLower();

            nameTextObj = Instantiate(GameData.s.settings.nametagPrefab);
            Transform parent = null;

            if (pentity.transform.Find("NametagPos")) {
                parent = pentity.transform.Find("NametagPos").transform;
            } else {
                Debug.LogError("NametagPos is missing on PlayerEntity: " + pentity);
            }


            if (parent) {
                nameTextObj.transform.SetParent(parent);
                nameTextObj.transform.localPosition = Vector3.zero;

                UIFollowObj uiFollowObj = nameTextObj.GetComponentInChildren<UIFollowObj>();
                if (uiFollowObj) {
                    uiFollowObj.followTF = parent;
                }

                nameText = nameTextObj.GetComponentInChildren<Text>();
                nameText.text = player.nickname;
            }

            rectTF = nameTextObj.GetComponent<RectTransform>();

            bgImg = nameTextObj.GetComponentInChildren<Image>();
            origBGenabled = bgImg.enabled;

            // Team "red" gets the red color; any other team gets blue. The background uses the
            // same color at 0.15 alpha.
            if (teamName == "red") {
                nameText.color = GameData.s.settings.colorTeamRed;
                Color bgColor = GameData.s.settings.colorTeamRed;
                bgColor.a = 0.15f;
                bgImg.color = bgColor;
            } else {
                nameText.color = GameData.s.settings.colorTeamBlue;
                Color bgColor = GameData.s.settings.colorTeamBlue;
                bgColor.a = 0.15f;
                bgImg.color = bgColor;
            }

            pentity.infoPanel = nameTextObj.GetComponent<PlayerInfoPanel>();

            // Shows the nickname at once when settings always show it for non-client players or
            // for bots.
            if ((!player.isClient && GameData.s.settings.alwaysShowNicknames) || (player.isBot && GameData.s.settings.alwaysShowBotNames))
                nameText.text = player.nickname;

            // The first update runs immediately, then repeats every updateFreq seconds.
            InvokeRepeating("doUpdate", 0f, updateFreq);
        }
    }
}
