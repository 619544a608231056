/// <summary>
/// Implemented by anything that validates itself and returns a ValidationInfo.
/// </summary>
public interface IValidation
{
    ValidationInfo Validate();
}
