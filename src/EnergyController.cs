/*
 * Holds energy that starts at 50 and is kept within 0 to 100.
 */
using UnityEngine;

public class EnergyController : MonoBehaviour
{
    private const int EnergyMax = 100;
    private int _energy = 50;

    public bool ConsumeEnergy(int number)
    {
        // A request is refused only when energy is already 0; otherwise it succeeds even if it
        // costs more than remains, so 3 minus 5 clamps to 0 and returns true.
        if (_energy == 0)
        {
            return false;
        }

        _energy -= number;
        if (_energy < 0)
        {
            _energy = 0;
        }

        return true;
    }

    public void RechargeEnergy(int number)
    {
        _energy += number;
        if (_energy > EnergyMax)
        {
            _energy = EnergyMax;
        }
    }

    public int Energy()
    {
        return _energy;
    }
}
