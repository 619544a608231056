using VehicleDynamics.Components;

/// <summary>
/// Detector de transiciones entre asfalto y otras superficies
/// </summary>
public class WheelContactDetector
{
    /// <summary>
    /// Estado actual del contacto: ONTRACK | OFFTRACK | NOT_VALID
    /// </summary>
    public WheelContactState WheelContactState { get; private set; }

    public WheelContactDetector() { }

    public void CheckWheelsContact(IWheelState[] wheelStates)
    {
        int totalWheels = 0;
        int asphaltWheels = 0;

        // 1. Contar todas las ruedas
        for (int i = 0; i < wheelStates.Length; i++)
        {
            var wheelState = wheelStates[i];

            // Wheels without a ground physic material count as not touching anything and are left
            // out of both totals.
            if (wheelState?.groundMaterial?.physicMaterial == null)
            {
                continue; // No hay contacto
            }

            totalWheels++;

            // Asphalt is detected by a substring of the physic material's name, so renaming the
            // material changes the result.
            if (wheelStates[i].groundMaterial.physicMaterial.name.Contains("Asphalt - TD"))
            {
                asphaltWheels++;

            }
        }

        // 2. Calcular porcentaje de ruedas en asfalto
        if (totalWheels == 0)
        {
            WheelContactState = WheelContactState.NOT_VALID;
            return;
        }

        // Share of grounded wheels on asphalt; 2 of 4 gives 0.5, which still counts as on track.
        float asphaltPercentage = (float)asphaltWheels / totalWheels;

        // 3. Determinar estado del contacto
        // Si ≥ 50% de ruedas están en asfalto → ONTRACK
        WheelContactState = asphaltPercentage >= 0.5f
            ? WheelContactState.ONTRACK
            : WheelContactState.OFFTRACK;
    }
}
