/*
 * Instantiates UI message prefabs: one of two special-ball banners chosen by SpecialBall, or a set
 * panel that is given its set number before it is returned.
 */
using UnityEngine;


public class GameMessagesFactory : MonoBehaviour
{
    [SerializeField]
    UI_MatchStateMessage setBallPrefab;
    [SerializeField]
    UI_MatchStateMessage matchBallPrefab;

    [SerializeField]
    UI_SetMessage setMessagePanelPrefab;

    public UI_MatchStateMessage CreateSpecialBallMessage(SpecialBall type) 
    {
        switch (type)
        {
            case SpecialBall.Set:
                return Instantiate(setBallPrefab);
            case SpecialBall.Match:
                return Instantiate(matchBallPrefab); 
            // Any other SpecialBall value returns null, so callers must check the result.
            default:
                return null;
        }
    }

    public UI_SetMessage ShowSetMessage(int set) 
    {
        UI_SetMessage message = Instantiate(setMessagePanelPrefab);
        message.SetGameSet(set);
        return message;
    }
}
