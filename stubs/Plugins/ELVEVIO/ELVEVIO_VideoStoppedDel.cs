// Stand-in for the YouTube plug-in's delegate type (its other classes are in src/ELVEVIO).
using Boomlagoon.JSON;

namespace ELVEVIO
{
	public delegate void ELVEVIO_VideoStoppedDel(JSONObject result);
}
