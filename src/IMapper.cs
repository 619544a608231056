/*
 * Receives an IInputService through Initilize and runs a mapping check through MapCheck.
 */
using TellaDor.Services;

public interface IMapper
{
    void Initilize(IInputService inputServices);

    void MapCheck();
}
