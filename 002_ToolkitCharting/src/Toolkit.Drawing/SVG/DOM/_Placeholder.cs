namespace Toolkit.Drawing.SVG.DOM
{
}
