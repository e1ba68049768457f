namespace Core.Container.Build
{
    public interface IRegistrationBuilder
    {
        /// <summary>
        /// Registers the same source under TService too, so a single instance stays single.
        /// </summary>
        IRegistrationBuilder As<TService>();
    }
}
