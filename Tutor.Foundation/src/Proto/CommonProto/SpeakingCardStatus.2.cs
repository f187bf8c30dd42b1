/*
 * Speaking card states; ShowRank at 250 falls between Started (200) and Ended (300).
 */
namespace Tutor.Foundation.Proto.CommonProto
{
    using ProtoBuf;

    public enum SpeakingCardStatus
    {
        NoSpeakingCard = 0,
        Showed = 100,
        Started = 200,
        ShowRank = 250,
        Ended = 300
    }
}
