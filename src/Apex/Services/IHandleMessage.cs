/*
 * Handles messages of type T; because T is contravariant, a handler for a base type also accepts
 * derived messages.
 */
namespace Apex.Services
{
    public interface IHandleMessage<in T>
    {
        void Handle(T message);
    }
}
