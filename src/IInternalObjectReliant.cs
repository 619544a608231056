/*
 * Lets a component fetch its internal object through GetInternalObject.
 */
using UnityEngine;

public interface IInternalObjectReliant
{
    void GetInternalObject();
}
