/*
 * A singleton driver that, every frame, sends its wrapper an InstantiateCasinoGame message while
 * no casino game exists, then keeps the game active. It also holds static state shared with other
 * code: scene references, an external RNG flag, an initialization flag set from outside, and
 * license fields. When the license flag is false, OnGUI draws a full-screen notice.
 */
using UnityEngine;
using System;
using System.Text;

namespace ZaldaLor {
    public class _3DSlots : MonoBehaviour {

        public static _3DSlots instance = null;
        public static _3DSlotsWrapper wrapper = null;
        public static GameObject casinoGame = null;
        public static GameObject sceneCamera = null;
        public static Boolean useExternalRNG = false;
        public static GameObject fpsPlayerZeroReference = null;
        public static Boolean isGameManagerInitialized {
            get {
                return m__isGameManagerInitialized;
            }
        }

        private static Boolean m__isGameManagerInitialized = false;

        private static DateTime m_expirationDate = new DateTime(2019, 1, 1);

        private static String licenseID = null;
        private static bool licenseIsValid = true;
        private static string invalidLicenseText = "YOUR 3DSLOTS LICENSE HAS EXPIRED!\r\nTHE LICENSE MUST BE RENEWED TO\r\nCONTINUE USING THIS PRODUCT.";

        private static Boolean gamePlayIsShutdown = false;

        private void Awake() {

            // The first instance becomes the shared one, and any later copy destroys its own
            // GameObject.
            if (!instance) instance = this;
            else Destroy(gameObject);

        }

        void Start () {

        }

        public void Update() {
            Run3DSlotsPlay();
        }

        /// <summary>
        /// Runs for every GUI event; while licenseIsValid is false, the notice covers the whole
        /// screen in bold red rich text.
        /// </summary>
        private void OnGUI() {
            if (!licenseIsValid) {

                GUIStyle rStyle = new GUIStyle();
                rStyle.fontSize = 72;
                rStyle.alignment = TextAnchor.MiddleCenter;
                rStyle.fontStyle = FontStyle.Bold;
                rStyle.richText = true;

                GUI.Label(
                    new Rect(0, 0, Screen.width, Screen.height),
                    "<color=\"#880000\">" + invalidLicenseText + "</color>",
                    rStyle);

            }

        }

        private void InstantiateCasinoGame() {
            // DontRequireReceiver avoids an error when no component on the wrapper handles the
            // message; wrapper must be assigned before the first Update, because calling it on a
            // null reference throws.
            wrapper.SendMessage("InstantiateCasinoGame", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// The only setter behind the read-only isGameManagerInitialized property.
        /// </summary>
        public static void GameManagerInitialized(Boolean value) {
            m__isGameManagerInitialized = value;
        }

        private void Run3DSlotsPlay() {

            // Unity's bool check also treats a destroyed object as missing, so a destroyed game
            // triggers the message again; the null-conditional call skips activation if casinoGame
            // is still null afterward.
            if (!casinoGame) {

                InstantiateCasinoGame();

                casinoGame?.SetActive(true);

            }
            else {
                casinoGame?.SetActive(true);
            }

        }

        /// <summary>
        /// Stores the ID that Check3DSlotsLicense reads.
        /// </summary>
        public static void SetLicenseID(String value) {
            licenseID = value;
        }

        /// <summary>
        /// In the editor, one fixed ID passes directly; any other ID is Base64-decoded as UTF-8
        /// text, parsed as a date, and accepted only while the current time is before it. Outside
        /// the editor it returns true with no check.
        /// </summary>
        private static Boolean Check3DSlotsLicense(String customerID) {

            if (Application.isEditor) {
                if (licenseID == "NorthwindPlayCo") return true;

               
                byte[] data = System.Convert.FromBase64String(licenseID);
                string decodedString = Encoding.UTF8.GetString(data);

                DateTime licenseExpiration = DateTime.Parse(decodedString);

                // A negative Compare result means the current local time is earlier than the
                // expiration.
                if (DateTime.Compare(DateTime.Now, licenseExpiration) < 0) {
                    Debug.Log(String.Format("3DSlots license validated, will expire on: {0} ({1} days remaining).", licenseExpiration.ToString(), (licenseExpiration - DateTime.Now).TotalDays.ToString("0.00")));
                    return true;
                }
                else {
                    Debug.Log(String.Format("3DSlots license invalid! Your license expired on: {0}", licenseExpiration.ToString(), decodedString));
                    return false;
                }

            }
            else {
                return true;
            }


        }

    }

}
