/*
 * Factory contract whose single method returns an IMessageBus.
 */
namespace Apex.Services
{
    public interface IMessageBusFactory
    {
        IMessageBus CreateMessageBus();
    }
}
