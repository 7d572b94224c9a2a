/*
 * Lists the viewer's plot and edit modes, numbered 0 (areaplot) to 9 (rstplot) in declaration
 * order.
 */
using System.Windows.Forms;
using JLib;
using fsWrapper;

namespace fsViewer
{
    public enum plotTypeEnum
    {
        areaplot,
        timeseriesplot,
        sectionplot,
        meshplot,
        meshedit,
        bathy,
        areaplotIntp,
        abmplot,
        dcpplot,
        rstplot
    }
}
