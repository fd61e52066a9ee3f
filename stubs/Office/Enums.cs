// Stand-in for the Office core library (office.dll, namespace Microsoft.Office.Core): the Mso* enumerations
// that the add-in and Word's object model name, with Office's documented values.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoFalse = 0,
        msoTrue = -1
    }

    public enum MsoShapeType
    {
        msoAutoShape = 1,
        msoCallout = 2,
        msoPicture = 13,
        msoTextBox = 17
    }

    public enum MsoAutoSize
    {
        msoAutoSizeNone = 0,
        msoAutoSizeShapeToFitText = 1
    }

    public enum MsoTextOrientation
    {
        msoTextOrientationHorizontal = 1,
        msoTextOrientationUpward = 2,
        msoTextOrientationDownward = 3
    }
}
