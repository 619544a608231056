/*
 * Element told about its normal, hover and click states, exposing its HUD descriptor and Status.
 */
using TellaDor.HUD;

public interface IVRLeapInteractable
{
    void OnNormal();
    void OnClick();
    void OnHover();

    AbstractHComponentDescriptor Descriptor();
    Status CurrentStatus();
}
