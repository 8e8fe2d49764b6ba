/*
 * Declares COM event handler delegates for an enrollment result with its template and for a
 * feature quality value. TypeIdentifier marks them as equivalent to that library's embedded
 * interop types.
 */
namespace ZKFPEngXControl {
    using System.Runtime.InteropServices;
    
    
    [TypeIdentifier("d95cb779-00cb-4b49-97b9-9f0b61cab3c1", "ZKFPEngXControl.IZKFPEngXEvents_" +
        "OnEnrollEventHandler")]
    public delegate void IZKFPEngXEvents_OnEnrollEventHandler([In()] bool ActionResult, [In()] [MarshalAs(UnmanagedType.Struct)] object ATemplate);
    
    [TypeIdentifier("d95cb779-00cb-4b49-97b9-9f0b61cab3c1", "ZKFPEngXControl.IZKFPEngXEvents_" +
        "OnFeatureInfoEventHandler")]
    public delegate void IZKFPEngXEvents_OnFeatureInfoEventHandler([In()] int AQuality);
}
