/*
 * Nine logo transparency choices, named for levels 20 through 100.
 */
namespace DotSpatial.Controls
{
    public enum LogoTransparency
    {
        logo20,
        logo30,
        logo40,
        logo50,
        logo60,
        logo70,
        logo80,
        logo90,
        logo100
    }
}
