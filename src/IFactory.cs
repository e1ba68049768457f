/*
 * Factories that create a service from zero to three arguments. Each arity has its own interface,
 * and the service type is always the last type argument.
 */
namespace Core.Container
{
    public interface IFactory<TService>
    {
        TService Create();
    }

    public interface IFactory<TParameter1, TService>
    {
        TService Create(TParameter1 parameter1);
    }

    public interface IFactory<TParameter1, TParameter2, TService>
    {
        TService Create(TParameter1 parameter1, TParameter2 parameter2);
    }

    public interface IFactory<TParameter1, TParameter2, TParameter3, TService>
    {
        TService Create(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3);
    }
}
