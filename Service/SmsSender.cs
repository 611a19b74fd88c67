/*
 * Declares SmsSender as an ISmsSender implementation whose body declares no members.
 */
using Service.Contracts;

namespace Service
{
    public class SmsSender : ISmsSender
    {
    }
}
