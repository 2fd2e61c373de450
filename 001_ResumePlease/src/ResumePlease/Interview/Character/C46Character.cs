/*
 * Defines the config and behaviour of the special character registered as "C46". When the mental
 * certificate is requested, its document UI is built but kept hidden, and a puzzle prefab from the
 * config is shown in the interview panel instead. A puzzle-complete event moves the certificate to
 * the puzzle's position, shows it and destroys the puzzle. Ending the interview destroys any
 * puzzle still open and removes the handler. A "Common" config type with no extra fields is also
 * declared here.
 */
using UnityEngine;

using GardeRen.Core;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.UI.Interview;


namespace ResumePlease.Interview.Character
{
    [System.Serializable]
    [SpeicalCharacterConfig("C46")]
    public class C46CharacterConfig : BaseSpeicalCharacterConfig
    {
        /// <summary>
        /// Prefab passed to the interview panel's CreateDocument to build the puzzle shown in place
        /// of the mental certificate.
        /// </summary>
        public GameObject e32prefab;
    }

    [SpeicalCharacter("C46")]
    public class C46Character : BaseSpeicalCharacter<C46CharacterConfig>
    {
        GameUIComponentBhv mentalCertUI;
        public override void InInterview()
        {
            base.InInterview();
        }

        GameUIComponentBhv puzzleObj;

        public override void ShowNotShowDocument(DocumentEnum checkDocuement)
        {
            // The handler is subscribed for every requested document type, not only the
            // certificate; EndInterview unsubscribes it.
            Subscribe<Event_InterviewPuzzleComplete>(PuzzleComplete);
            if (checkDocuement == DocumentEnum.MentalCert)
            {
                var document = GetDocuments(checkDocuement)[0];
                document.notShow = false;
                document.GenerateUI();
                mentalCertUI = document.documentBhv as GameUIComponentBhv;

                // Stays hidden until PuzzleComplete reveals it where the puzzle was.
                mentalCertUI.gameObject.SetActive(false);

                puzzleObj = (GameUIManager.Instance.GetPanel(UIPanelEnum.Interview) as InterviewUIPanel).CreateDocument(Config.e32prefab) as GameUIComponentBhv;
                ResetFaultModel();
            }
            else
            {
                base.ShowNotShowDocument(checkDocuement);
            }

        }
        void PuzzleComplete(Event_InterviewPuzzleComplete complete)
        {
            mentalCertUI.transform.position = puzzleObj.transform.position;
            mentalCertUI.gameObject.SetActive(true);
            Object.Destroy(puzzleObj.gameObject);
            puzzleObj = null;
        }

        public override void EndInterview()
        {
            base.EndInterview();
            if (puzzleObj != null)
            {
                Object.Destroy(puzzleObj.gameObject);
                puzzleObj = null;
            }
            UnSubscribe<Event_InterviewPuzzleComplete>(PuzzleComplete);
        }
    }

    [System.Serializable]
    [SpeicalCharacterConfig("Common")]
    public class CommonCharacterConfig : BaseSpeicalCharacterConfig
    {

    }

}
