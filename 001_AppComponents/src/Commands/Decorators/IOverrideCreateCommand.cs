/*
 * Installs a function mapping each command to a decorated command of the same type.
 */
namespace AppComponents.Commands.Decorators
{
	public interface IOverrideCreateCommand<T>
	{
		void OverrideCreateCommandWith(System.Func<T, T> commandDecorator);
	}
}
