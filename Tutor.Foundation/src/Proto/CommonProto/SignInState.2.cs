/*
 * Sign-in states in steps of 100, from Init at zero to End at 400.
 */
namespace Tutor.Foundation.Proto.CommonProto
{
    using ProtoBuf;

    public enum SignInState
    {
        Init = 0,
        Ing = 100,
        ShowRank = 200,
        NoRank = 300,
        End = 400
    }
}
