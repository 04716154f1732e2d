/*
 * Presents the constellation questions one at a time and collects the answers. A click on A, B or
 * C stores 0, 1 or 2 for the current question. After the third answer, the collected reply is
 * sent, the panel hides and the scene camera moves to the matched constellation.
 */
using PrideLor.Client.Network;
using PrideLor.Client.Network.Constellation;
using UnityEngine;

public class QuestionController : MonoBehaviour {

    public void UpdatePanel(ConstellationQuestionInfo info) {
        question.text = info.question;
        answerA.text = info.answers[0];
        answerB.text = info.answers[1];
        answerC.text = info.answers[2];
    }

    void OnButtonClick(GameObject go) {
        // Buttons are told apart only by object name; any other name records nothing but still
        // advances the count.
        if (go.name == "A") {
            // record the answer
            mSendAnswerMsg.answers[mAnswerCount] = 0;
        } else if (go.name == "B") {
            mSendAnswerMsg.answers[mAnswerCount] = 1;
        } else if (go.name == "C") {
            mSendAnswerMsg.answers[mAnswerCount] = 2;
        }

        mAnswerCount++;

        // After the third click the count reaches 3, which ends the round; smaller counts show the
        // next question.
        if (mAnswerCount > 2) {
            // send msg
            MainLogic.SendMsg(mSendAnswerMsg);
            gameObject.SetActive(false);
            // start moving camera
            ConstellationScene cScene = CSceneBehaviour.Current.GetComponent<ConstellationScene>();
            if (cScene != null) {
                cScene.MoveToYourDoor(ConstellationLobbyData.CMatchSucInfo.m_nConstellation);
            }
        } else {
            // update ui
            UpdatePanel(ConstellationLobbyData.questionInfos[mAnswerCount]);
        }
    }

    private int mAnswerCount;
    private GameMsg_C2S_SendAnswer mSendAnswerMsg = new GameMsg_C2S_SendAnswer();

    [SerializeField]
    private UILabel question;

    [SerializeField]
    private UILabel answerA;

    [SerializeField]
    private UILabel answerB;

    [SerializeField]
    private UILabel answerC;

}
