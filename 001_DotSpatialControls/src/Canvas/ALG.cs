/*
 * Geodesic and drawing helpers for a map canvas. Coordinates are reprojected with DotSpatial's
 * Reproject. Points on a circle and straight-line distances are computed on a sphere of radius
 * 6378.137 km. Areas are measured by reprojecting into an equal-area projection and summing the
 * ring with NetTopologySuite. Screen-space helpers find a polygon's centroid and draw rotated
 * distance labels and area labels through GDI+. The lazily created singleton holds a WGS84
 * projection, which GetDist uses as its reprojection target, and a shared StringFormat used by
 * every label.
 */
using DotSpatial.Projections;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Point = System.Drawing.Point;
using System.Linq;

namespace DotSpatial.Controls.Canvas
{
    public class ALG
    {
        #region "Singleton"
        /// <summary>
        /// Distances come out of the spherical formulas in kilometres because they are multiplied
        /// by this radius.
        /// </summary>
        private const double EARTHRADIUS = 6378.137;//地球半径，单位  公里
        private static ALG instance = null;
        public static ALG Instance
        {
            get
            {
                if (instance == null)
                    instance = new ALG();
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// Reprojected coordinates in GetDist land in this WGS84 system before the distance formula
        /// is applied.
        /// </summary>
        readonly ProjectionInfo wgs84 = ProjectionInfo.FromEsriString(KnownCoordinateSystems.Geographic.World.WGS1984.ToEsriString());
        public ProjectionInfo Wgs84 { get { return wgs84; } }

        /// <summary>
        /// LineAlignment Far puts the bottom of the text at the anchor point, so labels sit just
        /// above the midpoint or centre they are drawn at.
        /// </summary>
        readonly StringFormat sf = new StringFormat()
        {
            Alignment = StringAlignment.Center,
            LineAlignment = StringAlignment.Far
        };

        public Coordinate ReProjectCoordinate(Coordinate coord, ProjectionInfo oldProjection, ProjectionInfo newProjection)
        {
            double[] temp = new double[2] { coord.X, coord.Y };
            // ReprojectPoints works in place on an interleaved x,y array, so the result is read
            // back from temp. The single zero z value and the counts 0 and 1 limit it to this one
            // point.
            Reproject.ReprojectPoints(temp, new double[1] { 0 }, oldProjection, newProjection, 0, 1);
            return new Coordinate(temp[0], temp[1]);
        }
        public List<Coordinate> ReProjectCoordinates(List<Coordinate> coords, ProjectionInfo oldProjection, ProjectionInfo newProjection)
        {
            List<Coordinate> result = new List<Coordinate>();
            double[] temp;
            double[] z = new double[1] { 0 };
            for (int i = 0; i < coords.Count; i++)
            {
                temp = new double[2] { coords[i].X, coords[i].Y };
                // The z array is shared across iterations and is only read. Each point gets its
                // own temp array, so the result list has the same order as the input and the input
                // list is not modified.
                Reproject.ReprojectPoints(temp, z, oldProjection, newProjection, 0, 1);
                result.Add(new Coordinate(temp[0], temp[1]));
            }
            return result;
        }

        /// <summary>
        /// 求指定点以及所在圆弧上指定角度对应的点
        /// </summary>
        /// <param name="centerLL">中心点（经纬度）</param>
        /// <param name="radiusKm">半径，单位 公里</param>
        /// <param name="angle">角度</param>
        /// <returns></returns>
        public Coordinate GetCirclePoint(Coordinate centerLL, double radiusKm, double angle)
        {
            // The angular distance in radians feeds the spherical destination-point formula. A
            // radius of about 111.32 km gives d ≈ 0.01745, which is one degree.
            double d = radiusKm / EARTHRADIUS;
            double lon1 = DegreeToRadian(centerLL.X);
            double lat1 = DegreeToRadian(centerLL.Y);
            // Bearing 0 moves north and 90 moves east, so angles run clockwise from north. From
            // (0,0) with d equal to one degree, angle 0 yields (0,1).
            double brng = DegreeToRadian(angle);

            var lat2 = Math.Asin(Math.Sin(lat1) * Math.Cos(d) +
                        Math.Cos(lat1) * Math.Sin(d) * Math.Cos(brng));
            var lon2 = lon1 + Math.Atan2(Math.Sin(brng) * Math.Sin(d) * Math.Cos(lat1),
                                Math.Cos(d) - Math.Sin(lat1) * Math.Sin(lat2));

            double x = RadianToDegree(lat2);
            double y = RadianToDegree(lon2);

            // x holds the latitude and y the longitude, so the arguments are swapped to return the
            // point as (longitude, latitude).
            return new Coordinate(y, x);
        }
        /// <summary>
        /// 画圆，求出该圆上所有点的坐标
        /// </summary>
        /// <param name="centerLL">中心点（经纬度）</param>
        /// <param name="radiusKm">半径，单位 公里</param>
        /// <param name="numPoints">点数</param>
        /// <returns>圆边上的坐标点</returns>
        public List<Coordinate> GetCirclePoints(Coordinate centerLL, double radiusKm, int numPoints = 360)
        {
            List<Coordinate> result = new List<Coordinate>();

            double d = radiusKm / EARTHRADIUS;
            double lon1 = DegreeToRadian(centerLL.X);
            double lat1 = DegreeToRadian(centerLL.Y);

            for (int i = 0; i < numPoints; i++)
            {
                // Bearings are evenly spaced. With numPoints 4 they are 0, 90, 180 and 270. The
                // first point is not repeated at the end, so the ring is left open, and a
                // numPoints of zero or less returns an empty list.
                var brng = DegreeToRadian(i * 360d / numPoints);

                var lat2 = Math.Asin(Math.Sin(lat1) * Math.Cos(d) +
                        Math.Cos(lat1) * Math.Sin(d) * Math.Cos(brng));
                var lon2 = lon1 + Math.Atan2(Math.Sin(brng) * Math.Sin(d) * Math.Cos(lat1),
                                    Math.Cos(d) - Math.Sin(lat1) * Math.Sin(lat2));

                double x = RadianToDegree(lat2);
                double y = RadianToDegree(lon2);

                result.Add(new Coordinate(y, x));
            }

            return result;
        }

        public bool PointInCircle(Coordinate center, double radius, Coordinate point, ProjectionInfo prj)
        {
            double d = GetDist(center, point, prj);
            // radius must be in GetDist's units: metres when prj is given, raw coordinate units
            // when it is null. The comparison is strict, so points exactly on the circle count as
            // outside.
            return d < radius;
        }

        public bool PointInPolygon(Coordinate[] coordinates, Coordinate point)
        {
            LinearRing pts = new LinearRing(coordinates);
            Polygon poly = new Polygon(pts);
            // The coordinates must already form a closed ring for NetTopologySuite's LinearRing.
            // Contains returns false for points lying on the boundary.
            return poly.Contains(new GeometryFactory().CreatePoint(point));
        }

        /// <summary>
        /// 计算两点位置的距离，返回两点的距离，单位 米
        /// </summary>
        /// <param name="c1">第一个坐标</param>
        /// <param name="c2">第二个坐标</param>
        /// <returns></returns>
        public double GetDist(Coordinate c1, Coordinate c2, ProjectionInfo prj)
        {
            double dx = Math.Abs(c2.X - c1.X);
            double dy = Math.Abs(c2.Y - c1.Y);

            double dist;
            if (prj != null)
            {
                if (prj.IsLatLon)//如果本身就是经纬度
                {
                    // Both coordinates are already in degrees and go straight into the haversine
                    // formula. Argument order does not matter because the formula is symmetric.
                    dist = CalcDistanceByMeter(c2.X, c2.Y, c1.X, c1.Y);
                }
                else//投影过的，反投影为经纬度再计算
                {
                    Coordinate xy1 = ReProjectCoordinate(c1, prj, this.wgs84);
                    Coordinate xy2 = ReProjectCoordinate(c2, prj, this.wgs84);

                    dist = CalcDistanceByMeter(xy2.X, xy2.Y, xy1.X, xy1.Y);
                }
            }
            else//没有空间参考，未知单位转换
            {
                // Without a projection the result is the plain Euclidean length in whatever units
                // the coordinates use.
                dist = Math.Sqrt(dx * dx + dy * dy);
            }
            return dist;
        }

        /// <summary>
        /// 计算地球面积，单位为平方米
        /// </summary>
        /// <param name="points">坐标的集合</param>
        /// <param name="prj">坐标系</param>
        /// <returns>返回面积，单位为平方米</returns>
        public double GetArea(List<Coordinate> points, ProjectionInfo prj)
        {
            // The ring is closed by appending the first point to the caller's list; an empty list
            // throws here. The extra point is removed again after reprojection. prj must be
            // non-null because Equals is called on it.
            points.Add(points[0]);

            double[] temp = new double[points.Count * 2];
            double[] z = new double[points.Count];

            for (int i = 0; i < points.Count; i++)
            {
                temp[2 * i] = points[i].X;
                temp[2 * i + 1] = points[i].Y;
            }
            // World Quartic Authalic is an equal-area projection in metres, so a planar ring area
            // in it approximates the true surface area.
            ProjectionInfo epsg = ProjectionInfo.FromEsriString("PROJCS[\"World_Quartic_Authalic\"," +
                "GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137,298.257223563]]," +
                "PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.017453292519943295]],PROJECTION[\"Quartic_Authalic\"]," +
                "PARAMETER[\"False_Easting\",0],PARAMETER[\"False_Northing\",0],PARAMETER[\"Central_Meridian\",0],UNIT[\"Meter\",1]]");
            if (!prj.Equals(epsg))//将坐标系类型转化为等距坐标
            {
                Reproject.ReprojectPoints(temp, z, prj, epsg, 0, points.Count);
            }
            points.RemoveAt(points.Count - 1);

            Coordinate[] coords = new Coordinate[temp.Length / 2];

            for (int i = 0; i < temp.Length; i += 2)
            {
                coords[i / 2] = new Coordinate(temp[i], temp[i + 1]);
            }

            // OfRingSigned returns a signed shoelace area whose sign depends on winding. Taking
            // Abs makes clockwise and counter-clockwise input give the same result.
            double area = Math.Abs(Area.OfRingSigned(coords));

            //不同坐标系单位之间的转换
            if (epsg != null)
            {
                if (epsg.IsLatLon)//经纬度转换为米
                {
                    area = area * (111319.5 * 111319.5);//每度约111319.5米
                }
                else
                {
                    // The projection's unit is the metre, so both factors are 1 and the area stays
                    // in square metres.
                    area = area * epsg.Unit.Meters * epsg.Unit.Meters;
                }
            }

            return area;
        }

        /// <summary>
        /// 计算出多边形的重心点(注意：可能会计算出负面积，且如果投影坐标系不是多边形的几何平放坐标系，
        /// 例如如果多边形是经纬度多边形而坐标系为其他坐标系，计算结果就会出错)
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public Point CenterOfGravityPoint(Point[] points)
        {
            float area = 0;
            float Gx = 0, Gy = 0;
            // Each edge forms a triangle with the origin whose signed area is parArea and whose
            // centroid is one third of the edge endpoints' sum. The weighted sum divided by the
            // total area gives the polygon centroid. The index wraps with modulo when i equals
            // Length, which closes the polygon. For a square with corners (0,0), (2,0), (2,2) and
            // (0,2), area = -4 and Gx = Gy = -4, giving (1,1). The signs cancel in the division.
            for (int i = 1; i <= points.Length; i++)
            {
                float x = points[i % points.Count()].X;
                float y = points[i % points.Count()].Y;
                float lastX = points[i - 1].X;
                float lastY = points[i - 1].Y;
                float parArea = (x * lastY - y * lastX) / 2;
                //计算出来的面积符号才是代表顺时针或者逆时针;
                area += parArea;
                Gx += parArea * (x + lastX) / 3;
                Gy += parArea * (y + lastY) / 3;
            }
            Gx = Gx / area;
            Gy = Gy / area;
            // The cast truncates toward zero, so the returned centroid is accurate only to whole
            // pixels.
            Point g = new Point((int)Gx, (int)Gy);
            return g;
        }

        public void DrawDistanceString(Graphics g, double dis, Point p1, Point p2, Brush brush, Font font, double distIntoMeters, string disUnit, string decimalFormat)
        {
            // The endpoints are swapped so that p1 is the leftmost point. This keeps the angle
            // between -90 and 90 degrees, so the label is never drawn upside down.
            if (p1.X > p2.X) { int tempX = p1.X; int tempY = p1.Y; p1 = p2; p2 = new Point(tempX, tempY); }
            double angle = Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) * 180 / Math.PI;//获取两点之间线的度数

            string distr = (dis * distIntoMeters).ToString(decimalFormat);//字符串数据
            // A value too small for the format formats as an empty string. For example, 0.001 with
            // "#.##" becomes "", and the branch then builds ".##", then ".00", then ".01", then
            // "0.01", and finally "<0.01".
            if (distr.Trim().Length == 0)
            {
                int findex = decimalFormat.IndexOf('.');
                distr = decimalFormat.Substring(findex);
                distr = distr.Replace('#', '0');
                distr = distr.Substring(0, distr.Length - 1) + "1";
                if (distr.StartsWith("."))
                    distr = "0" + distr;
                distr = "<" + distr;
            }
            // A leading zero is added when needed, so 0.5 with "#.##" shows as "0.5" instead of
            // ".5".
            if (distr.StartsWith("."))
                distr = "0" + distr;

            distr = distr + " " + disUnit;

            PointF pointCenter = new PointF((float)(p1.X + p2.X) / 2, (float)(p1.Y + p2.Y) / 2);

            DrawString(g, distr, font, brush, pointCenter, sf, (float)angle);
        }

        public void DrawAreaString(Graphics g, double area, PointF center, Brush brush, Font font, double areaIntoSquareMeters, string areaUnit, string decimalFormat)
        {
            // Zero and negative areas draw nothing. Otherwise the value is formatted the same way
            // as in DrawDistanceString and drawn unrotated at the centre.
            if (area > 0)
            {
                string temp = (area * areaIntoSquareMeters).ToString(decimalFormat);//显示的数值需要乘以系数
                if (temp.Trim().Length == 0)
                {
                    int findex = decimalFormat.IndexOf('.');
                    temp = decimalFormat.Substring(findex);
                    temp = temp.Replace('#', '0');
                    temp = temp.Substring(0, temp.Length - 1) + "1";
                    if (temp.StartsWith("."))
                        temp = "0" + temp;
                    temp = "<" + temp;
                }
                if (temp.StartsWith("."))
                    temp = "0" + temp;

                temp = temp + " " + areaUnit;

                DrawString(g, temp, font, brush, center, sf, 0);
            }
        }

        private void DrawString(Graphics g, string s, Font font, Brush brush, PointF point, StringFormat format, float angle)
        {
            // The Graphics.Transform getter returns a copy. oldM and newM are therefore separate
            // matrices: rotating newM leaves the saved transform intact, and both can be disposed
            // after it is restored.
            Matrix oldM = g.Transform;
            Matrix newM = g.Transform;
            // Rotating about the anchor point makes the text pivot around the label position
            // instead of around the canvas origin.
            newM.RotateAt(angle, point);
            g.Transform = newM;
            g.DrawString(s, font, brush, point, format);
            g.Transform = oldM;
            oldM.Dispose();
            newM.Dispose();
        }

        private double CalcDistanceByMeter(double lng1, double lat1, double lng2, double lat2)
        {
            double radLat1 = DegreeToRadian(lat1);
            double radLat2 = DegreeToRadian(lat2);
            double a = radLat1 - radLat2;
            double b = DegreeToRadian(lng1) - DegreeToRadian(lng2);

            // This is the haversine central angle between the two points. Multiplying by
            // EARTHRADIUS gives kilometres.
            double result = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(b / 2), 2)));
            result = result * EARTHRADIUS;
            // This converts kilometres to metres and rounds to four decimals. Two points one
            // degree of latitude apart on the equator come out at about 111319.49 m.
            result = Math.Round(result * 10000 * 1000) / 10000;
            return result;
        }

        private double DegreeToRadian(double degree)
        { return degree * Math.PI / 180; }

        private double RadianToDegree(double rad)
        { return rad * 180 / Math.PI; }
    }
}
