/*
 * Turns four per-corner readings into a pixel position, and can also run the reverse for checking.
 * The constructor reads the screen size, scale factors and offsets from Config once, using the key
 * set chosen by the display type. MathFour is the forward path. DataProcessing calibrates the
 * readings into radii around the corners (0,0), (0,H), (W,H) and (W,0), then MathXY intersects
 * circles on adjacent corners and shrinks the resulting quadrilateral. FindPoint_A reduces its
 * four corners to one point, and ConvertXY maps that point to pixels. ClickDebug builds readings
 * from a pixel point and feeds them to MathFour.
 */
using System;

public class FMath : SingletonA<FMath>
    {

    /// <summary>
    /// _sw/_sh are the screen size in the units of the screen config values; w/h are that size in
    /// pixels after dividing by the pitch _pp. MathXY, DataProcessing and Diagonal declare
    /// parameters named w and h that hide these fields. _t1 to _t3 are scratch values shared by
    /// XYCrossCheck, FindCrossXY and FindPoint_A.
    /// </summary>
    private double _sw, _sh, _xv, _spv, _pp, w, h, _t1, _t2, _t3;
    private double min_up, mil_up, max_up;

    /// <summary>
    /// These hold pixel offsets: the constructor divides the configured offsets by _pp, and
    /// ConvertXY and ConvertPP subtract them after scaling.
    /// </summary>
    public double offset_x, offset_y;
    /// <summary>
    /// _sdf is the full screen diagonal, the target sum for diagonal corner pairs in
    /// DataProcessing; _swp and _shp are the squared width and height used by the four-circle
    /// intersection.
    /// </summary>
    private double _sds, _sdf, _shw, _shh, _swp, _shp;
    string _d_path;
    /// <summary>
    /// A value of 1 selects the second key set (screen 5/6, mn, offset_2, op); any other value uses
    /// screen 0/1/4, offset_1 and op1.
    /// </summary>
    private int m_nDisplayType;
    /// <summary>
    /// Geometry is read once here; only DataProcessing and ClickDebug go back to Config on each
    /// call.
    /// </summary>
    private FMath()
        {
        m_nDisplayType = SingletonA<Config>.Instance.GetValueInt("type");
        double temp;
        if (m_nDisplayType == 1)
            {
            _sw = SingletonA<Config>.Instance.GetValueDouble("screen", 5);
            _sh = SingletonA<Config>.Instance.GetValueDouble("screen", 6);
            temp = SingletonA<Config>.Instance.GetValueDouble("mn", 0);
            // Type 1 has separate pitches: mn[0] spread over 1080 pixels for x and mn[1] over 1920
            // for y. _pp is therefore overwritten and ends holding the vertical pitch.
            _pp = temp / 1080;
            w = _sw / _pp;
            offset_x = SingletonA<Config>.Instance.GetValueDouble("offset_2", 0);
            // Offsets are configured in screen units; dividing by the pitch turns them into
            // pixels.
            offset_x /= _pp;
            temp = SingletonA<Config>.Instance.GetValueDouble("mn", 1);
            _pp = temp / 1920;
            h = _sh / _pp;
            offset_y = SingletonA<Config>.Instance.GetValueDouble("offset_2", 1);
            offset_y /= _pp;
            }
        else
            {
            _sw = SingletonA<Config>.Instance.GetValueDouble("screen", 0);
            _sh = SingletonA<Config>.Instance.GetValueDouble("screen", 1);
            // One pitch serves both axes here.
            _pp = SingletonA<Config>.Instance.GetValueDouble("screen", 4);

            w = _sw / _pp;
            h = _sh / _pp;

            offset_x = SingletonA<Config>.Instance.GetValueDouble("offset_1", 0);
            offset_x /= _pp;
            offset_y = SingletonA<Config>.Instance.GetValueDouble("offset_1", 1);
            offset_y /= _pp;
            }

        _xv = SingletonA<Config>.Instance.GetValueDouble("screen", 2);
        _spv = SingletonA<Config>.Instance.GetValueDouble("screen", 3);

        if (_sw > _sh)
            {
            _sds = Diagonal(_sw * 0.5, _sh);
            }
        else
            {
            _sds = Diagonal(_sw, _sh * 0.5);
            }
        _sdf = Diagonal(_sw, _sh);
        _shw = _sw * 0.5;
        _shh = _sh * 0.5;
        // Squares are cached so each intersection call reuses them.
        _swp = _sw * _sw;
        _shp = _sh * _sh;
        }

    /// <summary>
    /// The body is empty, so the diagnostic strings formatted throughout the class are discarded.
    /// </summary>
    internal void WriteLog(string l)
        {
        }

    /// <summary>
    /// info[0..3] must match the corners (0,0), (0,H), (W,H), (W,0) in that order.
    /// </summary>
    internal double[] MathFour(double[] info)
        {
        var a = MathXY(info, _sdf, _sw, _sh, false);

        return ConvertXY(a);
        }

    /// <summary>
    /// Maps a point in screen units to pixels: flip y against _sh, scale by w/_sw and h/_sh, then
    /// subtract the pixel offsets. Example with _sw=100, w=1000, offset_x=10: x=50 becomes 500,
    /// then 490.
    /// </summary>
    private double[] ConvertXY(double[] rXY)
        {
        double x = rXY[0];
        double y = _sh - rXY[1];
        double x2 = w * x / _sw;
        double y2 = h * y / _sh;
        double x3 = x2 - offset_x;
        double y3 = y2 - offset_y;

        // Type 1 gets a fixed linear x correction plus a two-pixel x shift and a one-pixel y
        // shift.
        if (m_nDisplayType == 1)
            {
            x3 = (x3 * 1.0058) + 0.0279;
            x3 -= 2;
            y3 += 1;
            }
        // The y value is returned with its sign flipped.
        double[] result = { x3, -y3 };
        return result;
        }

    /// <summary>
    /// Per-axis variant of ConvertXY that rounds to whole pixels with Math.Round (ties to even); xy
    /// 0 means x, any other value means y. Unlike ConvertXY, it applies the 1.0058 correction to x
    /// for every display type, skips the type-1 shifts and does not negate y. FindPoint_A uses it
    /// only to test whether coordinates land on the same pixel.
    /// </summary>
    private int ConvertPP(double mm, int xy)
        {
        double pp;
        if (xy == 0)
            {
            pp = w * mm / _sw;
            pp -= offset_x;
            pp = (pp * 1.0058) + 0.0279;
            }
        else
            {
            pp = h * (_sh - mm) / _sh;
            pp -= offset_y;
            }
        return (int)Math.Round(pp);
        }

    /// <summary>
    /// Gets four radii from DataProcessing and intersects neighbouring corner circles to get four
    /// points. It then grows the radii step by step while the quadrilateral they form keeps
    /// shrinking. The w and h parameters are the screen size passed in, not the pixel fields.
    /// </summary>
    private double[] MathXY(double[] info, double s, double w, double h, bool _b)
        {
        double[] _i = DataProcessing(info[0], info[1], info[2], info[3], s, w, h);
        var up = FindCircleCircleIntersections(_i, 0);

        // Slot sources from FindCircleCircleIntersections: b comes from the y=0 edge (corners 0
        // and 3), c from the y=H edge, a from the x=0 edge and d from the x=W edge.
        double[] a = { up[4], up[5] };
        double[] b = { up[0], up[1] };
        double[] c = { up[2], up[3] };
        double[] d = { up[6], up[7] };

        // These are the sides of the quadrilateral a-c-d-b: ab runs a to c, bc runs c to d, cd
        // runs d to b, ad runs b to a.
        double ab = Distance(a, c);
        double bc = Distance(c, d);
        double cd = Distance(d, b);
        double ad = Distance(b, a);

        int count = 0;

        // The step grows by 0.01 with each accepted round: 0.01, 0.02, 0.03 and so on.
        double add = 0.01 * (count + 1);
        // The loop ends once any side is 0.1 or shorter, when a trial lengthens any side, or after
        // 101 accepted rounds.
        while (ab > 0.1 && bc > 0.1 && cd > 0.1 && ad > 0.1)
            {

            // count reaches 101 only after 101 accepted rounds; it is stepped back to 100 before
            // leaving.
            if (count > 100)
                {
                count--;
                break;
                }

            // The callee adds its step to _i in place after squaring, so each trial sees the radii
            // plus the sum of all earlier steps. The 0.01 trial uses the original radii, the 0.02
            // trial uses radii+0.01, and the 0.03 trial uses radii+0.03.
            var upp = FindCircleCircleIntersections(_i, add);
            double[] _app = { upp[4], upp[5] };
            double[] _bpp = { upp[0], upp[1] };
            double[] _cpp = { upp[2], upp[3] };
            double[] _dpp = { upp[6], upp[7] };

            double _ab = Distance(_app, _cpp);
            double _bc = Distance(_cpp, _dpp);
            double _cd = Distance(_dpp, _bpp);
            double _ad = Distance(_bpp, _app);

            // If any side lengthens, the trial is rejected and the previous points are kept; _i
            // stays inflated but is not read again.
            if (_ab > ab || _bc > bc || _cd > cd || _ad > ad)
                {
                break;
                }
            a = _app;
            c = _cpp;
            b = _bpp;
            d = _dpp;
            ab = _ab;
            bc = _bc;
            cd = _cd;
            ad = _ad;
            count++;
            add = 0.01 * (count + 1);
            }

        WriteLog(string.Format("upcount : {0}", count));

        // Entries are ordered x=0 edge, y=H edge, x=W edge, y=0 edge, so consecutive entries are
        // adjacent corners of the quadrilateral.
        double[] xx = { a[0], c[0], d[0], b[0] };
        double[] yy = { a[1], c[1], d[1], b[1] };

        System.Text.StringBuilder sf = new System.Text.StringBuilder();

        sf.Append(string.Format("ab xy(mm) {0}, {1}\r\n", a[0], a[1]));
        sf.Append(string.Format("cb xy(mm) {0}, {1}\r\n", c[0], c[1]));
        sf.Append(string.Format("ad xy(mm) {0}, {1}\r\n", b[0], b[1]));
        sf.Append(string.Format("cd xy(mm) {0}, {1}", d[0], d[1]));
        WriteLog(sf.ToString());

        return FindPoint_A(xx, yy);
        }

    /// <summary>
    /// Returns the arithmetic mean of all points as a running mean seeded with the first two, so it
    /// needs at least two entries. Example xs {0,2,4,6}: the seed is 1, then 1+(4-1)/3=2, then
    /// 2+(6-2)/4=3. The flag only selects this overload.
    /// </summary>
    private double[] FindPoint(double[] xs, double[] ys, bool a)
        {
        double[] _a = { (xs[0] + xs[1]) * 0.5, (ys[0] + ys[1]) * 0.5 };
        for(int i = 2; i < xs.Length; i++)
            {
            _a[0] += (xs[i] - _a[0]) / (i + 1);
            _a[1] += (ys[i] - _a[1]) / (i + 1);
            }
        WriteLog(string.Format("Return Find G Point XY : {0}, {1}", _a[0], _a[1]));

        return _a;
        }
    /// <summary>
    /// Sorts xs and ys separately in place, so the caller's arrays are reordered and x/y pairing is
    /// lost. It drops the smallest value if it is at or below 0, and the largest if it reaches _sw
    /// or _sh. It returns the midpoint of the remaining extremes and needs at least two entries.
    /// </summary>
    private double[] FindPoint(double[] xs, double[] ys)
        {
        for(int i = 0; i < xs.Length; i++)
            {
            for(int j = i+1; j < xs.Length; j++)
                {
                if(xs[i] > xs[j])
                    {
                    var temp = xs[i];
                    xs[i] = xs[j];
                    xs[j] = temp;
                    }
                if(ys[i] > ys[j])
                    {
                    var temp = ys[i];
                    ys[i] = ys[j];
                    ys[j] = temp;
                    }
                }
            }

        double x1 = xs[0] <= 0 ? xs[1] : xs[0];
        double x2 = xs[xs.Length - 1] >= _sw ? xs[xs.Length - 2] : xs[xs.Length - 1];

        double y1 = ys[0] <= 0 ? ys[1] : ys[0];
        double y2 = ys[ys.Length - 1] >= _sh ? ys[ys.Length - 2] : ys[ys.Length - 1];

        double[] a = { (x1 + x2) * 0.5, (y1 + y2) * 0.5 };
        WriteLog(string.Format("Return Find Point XY : {0}, {1}", a[0], a[1]));

        return a;
        }

    /// <summary>
    /// _t2 is cross(b-a, d-c), and _t3 is the fraction along a-b where the line through c-d crosses
    /// it. Parallel lines (_t2 == 0) return false. Only the a-b fraction is checked, strictly
    /// between 0 and 1, so touching at an endpoint does not count. The values stay in the shared
    /// fields.
    /// </summary>
    private bool XYCrossCheck(double[] _a, double[] _b, double[] _c, double[] _d)
        {
        _t1 = 0;
        _t2 = 0;
        _t3 = 0;

        _t2 = (_b[0] - _a[0]) * (_d[1] - _c[1]) - (_b[1] - _a[1]) * (_d[0] - _c[0]);
        WriteLog(string.Format("t1 = {0} , t2 = {1} , t3 = {2}", _t1, _t2, _t3));
        if (_t2 == 0)
            {
            return false;
            }
        _t1 = (_a[1] - _c[1]) * (_d[0] - _c[0]) - (_a[0] - _c[0]) * (_d[1] - _c[1]);

        _t3 = _t1 / _t2;
        WriteLog(string.Format("t1 = {0} , t2 = {1} , t3 = {2}", _t1, _t2, _t3));
        if (0 < _t3 && _t3 < 1)
            {
            return true;
            }

        return false;
        }

    /// <summary>
    /// Reads _t3 from the previous XYCrossCheck call, so it must follow one made with the same a
    /// and b.
    /// </summary>
    private double[] FindCrossXY(double[] _a, double[] _b)
        {
        double _x = _a[0] + (_b[0] - _a[0]) * _t3;
        double _y = _a[1] + (_b[1] - _a[1]) * _t3;

        return new double[] { _x, _y };
        }

    /// <summary>
    /// Takes four points in adjacent order and builds a bounding box from separately sorted copies.
    /// If the box is long and thin (side ratio 3 or more), it tries the crossings of the extended
    /// opposite sides and returns one that lies inside the box. Otherwise it looks for a pixel
    /// column and a pixel row each shared by at least three points, and falls back to their mean.
    /// </summary>
    private double[] FindPoint_A(double[] _x, double[] _y)
        {
        // Copies keep _x and _y in their original order, which the side formulas below rely on; a
        // source longer than four would throw from CopyTo.
        double[] _x1 = new double[4];
        _x.CopyTo(_x1, 0);
        double[] _y1 = new double[4];
        _y.CopyTo(_y1, 0);

        for(int i = 0; i < _x1.Length; i++)
            {
            for(int j = i + 1; j < _x1.Length; j++)
                {
                if(_x1[i] > _x1[j])
                    {
                    var temp = _x1[i];
                    _x1[i] = _x1[j];
                    _x1[j] = temp;
                    }
                if (_y1[i] > _y1[j])
                    {
                    var temp = _y1[i];
                    _y1[i] = _y1[j];
                    _y1[j] = temp;
                    }
                }
            }

        var _x_dt = _x1[3] - _x1[0];
        var _y_dt = _y1[3] - _y1[0];

        double _dt = 0;
        // This is the ratio of the longer box side to the shorter. A zero-length side gives
        // Infinity and takes the long-and-thin path; a zero-size box gives 0/0 = NaN, which fails
        // the >= 3 test.
        if(_x_dt > _y_dt)
            {
            _dt = _x_dt / _y_dt;
            WriteLog(string.Format("x / y _dt : {0}", _dt));
            }
        else
            {
            _dt = _y_dt / _x_dt;
            WriteLog(string.Format("y / x _dt : {0}", _dt));
            }

        if(_dt >= 3)
            {
            // This cross-product ratio must fall strictly inside (0,1) before the first crossing
            // is tried; it overwrites the shared _t fields.
            _t1 = (_y[3] - _y[0]) * (_x[2] - _x[1]) - (_x[3] - _x[0]) * (_y[1] - _y[0]);
            _t2 = (_x[2] - _x[3]) * (_y[2] - _y[1]) - (_y[2] - _y[3]) * (_x[1] - _x[0]);
            _t3 = _t1 / _t2;
            WriteLog(string.Format("t1 = {0} , t2 = {1} , t3 = {2}", _t1, _t2, _t3));
            if(0 < _t3 && _t3 < 1)
                {
                // Determinant form of the intersection of the line through points 0 and 1 with the
                // line through points 3 and 2; _t4 is the shared denominator.
                double _t4 = (_x[0] - _x[1]) * (_y[3] - _y[2]) - (_y[0] - _y[1]) * (_x[3] - _x[2]);
                double _t5 = (_x[0] * _y[1] - _y[0] * _x[1]) *
                    (_x[3] - _x[2]) - (_x[0] - _x[1]) * (_x[3] * _y[2] - _y[3] * _x[2]);
                double _t6 = (_x[0] * _y[1] - _y[0] * _x[1]) *
                    (_y[3] - _y[2]) - (_y[0] - _y[1]) * (_x[3] * _y[2] - _y[3] * _x[2]);
                double[] _c_xy = { (_t5/_t4), (_t6/_t4) };
                WriteLog(string.Format("_c_xy, x {0},  y : {1}", _c_xy[0], _c_xy[1]));
                // The crossing is accepted only inside the bounding box, edges included.
                if ((_x1[0] <= _c_xy[0] && _c_xy[0] <= _x1[3]) && (_y1[0] <= _c_xy[1] && _c_xy[1] <= _y1[3]))
                {
                    return _c_xy;
                }
                }

            // The shared fields are reset to zero here, so later readers of _t3 see 0.
            _t1 = 0; _t2 = 0; _t3 = 0;

            // The same test is repeated for the other pair of opposite sides: the line through
            // points 0 and 3 against the line through points 1 and 2.
            double _t1_1 = (_y[1] - _y[0]) * (_x[3] - _x[0]) - (_x[1] - _x[0]) * (_y[3] - _y[0]);
            double _t1_2 = (_x[2] - _x[1]) * (_y[3] - _y[0]) - (_y[2] - _y[1]) * (_x[3] - _x[0]);
            double _t1_3 = _t1_1 / _t1_2;
            WriteLog(string.Format("_ct1 = {0} , _ct2 = {1} , _ct3 = {2}", _t1_1, _t1_2, _t1_3));
            if (0 < _t1_3 && _t1_3 < 1)
            {
                double _t2_4 = (_x[0] - _x[3]) * (_y[1] - _y[2]) - (_y[0] - _y[3]) * (_x[1] - _x[2]);
                double _t2_5 = (_x[0] * _y[3] - _y[0] * _x[3]) *
                    (_x[1] - _x[2]) - (_x[0] - _x[3]) * (_x[1] * _y[2] - _y[1] * _x[2]);
                double _t2_6 = (_x[0] * _y[3] - _y[0] * _x[3]) *
                    (_y[1] - _y[2]) - (_y[0] - _y[3]) * (_x[1] * _y[2] - _y[1] * _x[2]);
                WriteLog(string.Format("{0}", _t2_6));
                double[] _tc_xy2 = { (_t2_5/_t2_4), (_t2_6/_t2_4) };
                WriteLog(string.Format("_c_xy_2, x {0},  y : {1}", _tc_xy2[0], _tc_xy2[1]));
                if ((_x1[0] <= _tc_xy2[0] && _tc_xy2[0] <= _x1[3]) && (_y1[0] <= _tc_xy2[1] && _tc_xy2[1] <= _y1[3]))
                {
                    return _tc_xy2;
                }
            }
        }

        // For each point, counts how many of the four share its rounded pixel x, itself included,
        // so every count is at least 1. Example: pixels {120,120,120,135} give counts {3,3,3,1}.
        int[] _a = new int[4];
        int[] _x_p =
            {
                ConvertPP(_x[0],0),ConvertPP(_x[1],0),
                ConvertPP(_x[2],0),ConvertPP(_x[3],0)
            };

        for (int i = 0; i < _x_p.Length; i++)
        {
            int a = _x_p[i];
            for (int j = 0; j < _x_p.Length; j++)
            {
                if (a == _x_p[j])
                {
                    ++_a[i];
                }
            }
        }

        int[] _b = new int[4];
        int[] _y_p =
            {
                ConvertPP(_y[0],1),ConvertPP(_y[1],1),
                ConvertPP(_y[2],1),ConvertPP(_y[3],1)
            };

        for (int i = 0; i < _y_p.Length; i++)
        {
            int a = _y_p[i];
            for (int j = 0; j < _y_p.Length; j++)
            {
                if (a == _y_p[j])
                {
                    ++_b[i];
                }
            }
        }

        double _r1 = 0;
        double _r2 = 0;

        bool bool_0 = false;
        bool bool_1 = false;

        // A count above 2 means three or four points share the pixel; the first such point's raw
        // x, not its pixel value, is kept.
        for (int i = 0; i < _a.Length; i++)
        {
            if (_a[i] > 2)
            {
                bool_0 = true;
                _r1 = _x[i];
                break;
            }
        }

        for (int i = 0; i < _b.Length; i++)
        {
            if (_b[i] > 2)
            {
                bool_1 = true;
                _r2 = _y[i];
                break;
            }
        }

        // Both axes need a shared pixel; otherwise the four points are averaged.
        if (!bool_0 || !bool_1)
        {
            return FindPoint(_x, _y, true);
        }

        double[] _r = { _r1, _r2 };
        WriteLog(string.Format("Return Duplication Point XY : {0}, {1}", _r[0], _r[1]));
        return _r;
    }

    private double Distance(double[] x1y1, double[] x2y2)
        {
        double x = (x2y2[0] - x1y1[0]);
        x *= x;
        double y = (x2y2[1] - x1y1[1]);
        y *= y;
        return Math.Sqrt(x + y);
        }
     
    private double Distance(double x1, double y1, double x2, double y2)
        {
        double x = (x2 - x1);
        x *= x;
        double y = (y2 - y1);
        y *= y;
        return Math.Sqrt(x + y);
        }
    
    /// <summary>
    /// Gives the hypotenuse of a w by h rectangle; the constructor uses it for the screen diagonal.
    /// </summary>
    private double Diagonal(double w, double h)
        {
        double w1 = w * w;
        double h1 = h * h;
        return Math.Sqrt(w1 + h1);
        }

    /// <summary>
    /// Intersects the four pairs of adjacent-corner circles with radii a[0]..a[3] centred on (0,0),
    /// (0,H), (W,H) and (W,0). For centres D apart on one edge, the position along the edge is
    /// (r1²-r2²+D²)/(2D), and the offset from the edge is the root of r1² minus its square. Example
    /// W=100, r0²=1300, r3²=5300: x=(1300-5300+10000)/200=30 and y=sqrt(1300-900)=20.
    /// </summary>
    private double[] FindCircleCircleIntersections(double[] a, double p)
        {
        // Squares are taken before the in-place step below, so p only affects the next call made
        // with the same array.
        double aa = (a[0] * a[0]);
        double bb = (a[1] * a[1]);
        double cc = (a[2] * a[2]);
        double zz = (a[3] * a[3]);

        for (int i = 0; i < a.Length; i++)
            {
            a[i] += p;
            }

        double x = 0;
        double y = 0;
        double a1 = 0;
        double b1 = 0;

        double[] h = new double[8];
        double up = aa - zz + _swp;
        x = _sw * 2f;
        y = up / x;
        // Math.Abs keeps the square root defined when the circles do not meet; the result is then
        // the root of the shortfall instead of NaN.
        a1 = Math.Sqrt(Math.Abs((aa - (y * y))));
        b1 = a1;
        h[0] = Math.Abs(y);
        h[1] = Math.Abs(b1);

        x = 0;
        y = 0;
        a1 = 0;
        b1 = 0;

        double down = bb - cc + _swp;
        x = _sw * 2f;
        y = down / x;

        b1 = Math.Sqrt(Math.Abs((bb - (y * y))));

        h[2] = Math.Abs(y);
        // Measured back from the y=H edge.
        h[3] = Math.Abs(_sh - b1);

        x = 0;
        y = 0;
        a1 = 0;
        b1 = 0;

        double left = aa - bb + _shp;

        x = _sh * 2f;
        y = left / x;

        a1 = Math.Sqrt(Math.Abs((aa - (y * y))));
        h[4] = Math.Abs(a1);
        h[5] = Math.Abs(y);

        x = 0;
        y = 0;
        a1 = 0;
        b1 = 0;
        double right = zz - cc + _shp;
        x = _sh * 2f;
        y = right / x;
        b1 = Math.Sqrt(Math.Abs((zz - (y * y))));
        // Measured back from the x=W edge.
        h[6] = Math.Abs(_sw - b1);
        h[7] = Math.Abs(y);

        return h;
        }

    /// <summary>
    /// Intersects two circles with arbitrary centres after growing both radii by _p. _a is the
    /// distance from the first centre along the centre line to the common chord, and the two
    /// candidates lie on either side of that line. c picks the larger x (0), smaller y (1), smaller
    /// x (2) or larger y (3); any other value returns (0,0). With no real intersection the square
    /// root gives NaN, and coincident centres divide by zero.
    /// </summary>
    private double[] FindCircleCircleIntersections(double _x1, double _y1, double _r1,
        double _x2, double _y2, double _r2, double _p, double c)
        {
        _r1 += _p;
        _r2 += _p;

        double dd_x = _x2 - _x1;
        double dd_y = _y2 - _y1;
        double dd_d = Math.Sqrt(dd_x * dd_x + dd_y * dd_y);
        double _r1_p = _r1 * _r1;
        double _r2_p = _r2 * _r2;

        double _a = (dd_d * dd_d + _r1_p - _r2_p) / (2f * dd_d);

        double _x1_r = _x1 + dd_x * _a / dd_d + dd_y / dd_d * Math.Sqrt((_r1_p - (_a * _a)));
        double _y1_r = _y1 + dd_y * _a / dd_d - dd_x / dd_d * Math.Sqrt((_r1_p - (_a * _a)));

        double _x2_r = _x1 + dd_x * _a / dd_d - dd_y / dd_d * Math.Sqrt((_r1_p - (_a * _a)));
        double _y2_r = _y1 + dd_y * _a / dd_d + dd_x / dd_d * Math.Sqrt((_r1_p - (_a * _a)));

        double _rx = 0;
        double _ry = 0;
        if (c == 0)
            {
            if (_x1_r >= _x2_r)
                {
                _rx = _x1_r;
                _ry = _y1_r;
                }
            else
                {
                _rx = _x2_r;
                _ry = _y2_r;
                }
            }
        else if (c == 1)
            {
            if (_y1_r >= _y2_r)
                {
                _rx = _x2_r;
                _ry = _y2_r;
                }
            else
                {
                _rx = _x1_r;
                _ry = _y1_r;
                }
            }
        else if (c == 2)
            {
            if (_x1_r >= _x2_r)
                {
                _rx = _x2_r;
                _ry = _y2_r;
                }
            else
                {
                _rx = _x1_r;
                _ry = _y1_r;
                }
            }
        else if (c == 3)
            {
            if (_y1_r >= _y2_r)
                {
                _rx = _x1_r;
                _ry = _y1_r;
                }
            else
                {
                _rx = _x2_r;
                _ry = _y2_r;
                }
            }

        return new double[] { _rx, _ry };
        }

    /// <summary>
    /// Turns four raw readings into radii in screen units, then raises them so circles on
    /// neighbouring and diagonal corners overlap.
    /// </summary>
    private double[] DataProcessing(double a, double b, double c, double d, double s, double w, double h)
        {
        double[] _i = { a, b, c, d };

        // A sorted copy with a parallel index array, so _p[0] ends as the position of the smallest
        // reading.
        double[] _t = { a, b, c, d };
        int[] _p = { 0, 1, 2, 3 };
        for (int i = 0; i < _t.Length; i++)
            {
            for (int j = i + 1; j < _t.Length; j++)
                {
                if (_t[i] > _t[j])
                    {
                    var _temp = _t[i];
                    _t[i] = _t[j];
                    _t[j] = _temp;

                    var _temp2 = _p[i];
                    _p[i] = _p[j];
                    _p[j] = _temp2;
                    }
                }
            }

        // Applies the linear calibration v -> v(1+pm1)+pm2 from op (type 1) or op1. Zero readings
        // stay zero, so the reference corner produced by ClickDebug remains 0. Example: pm1=0.1,
        // pm2=0.5 turns 2 into 2.7.
        if (m_nDisplayType == 1)
            {
            var pm1 = SingletonA<Config>.Instance.GetValueDouble("op", 0);
            var pm2 = SingletonA<Config>.Instance.GetValueDouble("op", 1);
            for (int i = 0; i < _i.Length; i++)
                {
                if (_i[i] != 0)
                    {
                    _i[i] += (pm1 * _i[i] + pm2);
                    }
                }
            }
        else
            {
            var pm1 = SingletonA<Config>.Instance.GetValueDouble("op1", 0);
            var pm2 = SingletonA<Config>.Instance.GetValueDouble("op1", 1);
            for(int i = 0; i < _i.Length; i++)
                {
                if(_i[i] != 0)
                    {
                    _i[i] += (pm1 * _i[i] + pm2);
                    }
                }
            }

        for (int i = 0; i < _i.Length; i++)
            {
            // Scales to screen units; ClickDebug divides by the same factors.
            _i[i] = (_i[i] * _spv * _xv * 1000);
            }

        double _r = 0;
        double _r2 = 0;
        
        // Portrait case: the smallest reading's partner across the width (0 with 3, 1 with 2) is
        // moved halfway to w. Every value shifts by that same amount, which may be negative.
        if (w < h)
            {
            if (_p[0] == 0)
                {
                _r = (w - _i[3]) * 0.5f;
                }
            else if (_p[0] == 1)
                {
                _r = (w - _i[2]) * 0.5f;
                }
            else if (_p[0] == 2)
                {
                _r = (w - _i[1]) * 0.5f;
                }
            else if (_p[0] == 3)
                {
                _r = (w - _i[0]) * 0.5f;
                }
            for (int i = 0; i < _i.Length; i++)
                {
                _i[i] += _r;
                }
            _r = 0;
            _r2 = 0;
            // Circles on two corners D apart meet only if r1+r2 >= D, and adding half the
            // shortfall to every value raises the pair sum by exactly that shortfall. Example:
            // w=60, i0=20, i3=30 gives a shift of 5 and a sum of 60. Width pairs are checked
            // before height pairs.
            _r2 = _i[0] + _i[3];
            if (_r2 < w)
                {
                _r = (w - _r2) * 0.5f;
                for (int i = 0; i < _i.Length; i++)
                    {
                    _i[i] += _r;
                    }
                }
            _r = 0;
            _r2 = 0;
            _r2 = _i[1] + _i[2];
            if (_r2 < w)
                {
                _r = (w - _r2) * 0.5f;
                for (int i = 0; i < _i.Length; i++)
                    {
                    _i[i] += _r;
                    }
                }

            _r = 0;
            _r2 = 0;
            _r2 = _i[0] + _i[1];
            if (_r2 < h)
                {
                _r = (h - _r2) * 0.5f;
                for (int i = 0; i < _i.Length; i++)
                    {
                    _i[i] += _r;
                    }
                }
            _r = 0;
            _r2 = 0;
            _r2 = _i[3] + _i[2];
            if (_r2 < h)
                {
                _r = (h - _r2) * 0.5f;
                for (int i = 0; i < _i.Length; i++)
                    {
                    _i[i] += _r;
                    }
                }

            _r = 0;
            _r2 = 0;

            // Diagonal pairs get only 0.4 of their shortfall each, so a sum of 90 against _sdf=100
            // becomes 98. The diagonal holding the smallest reading goes first.
            if (_p[0] == 0 || _p[0] == 2)
                {
                _r2 = _i[0] + _i[2];
                if (_r2 < _sdf)
                    {
                    _r = (_sdf - _r2) * 0.4;
                    for (int i = 0; i < _i.Length; i++)
                        {
                        _i[i] += _r;
                        }
                    }
                _r = 0;
                _r2 = 0;
                _r2 = _i[1] + _i[3];
                if (_r2 < _sdf)
                    {
                    _r = (_sdf - _r2) * 0.4;
                    for (int i = 0; i < _i.Length; i++)
                        {
                        _i[i] += _r;
                        }
                    }
                }
            else if (_p[0] == 1 || _p[0] == 3)
                {
                _r2 = _i[1] + _i[3];
                if (_r2 < _sdf)
                    {
                    _r = (_sdf - _r2) * 0.4;
                    for (int i = 0; i < _i.Length; i++)
                        {
                        _i[i] += _r;
                        }
                    }
                _r = 0;
                _r2 = 0;
                _r2 = _i[0] + _i[2];
                if (_r2 < _sdf)
                    {
                    _r = (_sdf - _r2) * 0.4;
                    for (int i = 0; i < _i.Length; i++)
                        {
                        _i[i] += _r;
                        }
                    }
                }
            }
        else
            {
            // Landscape case: the same scheme with partners across the height (0 with 1, 2 with
            // 3), and height pairs checked before width pairs.
            if (_p[0] == 0)
                {
                _r = (h - _i[1]) * 0.5f;
                }
            else if (_p[0] == 1)
                {
                _r = (h - _i[0]) * 0.5f;
                }
            else if (_p[0] == 2)
                {
                _r = (h - _i[3]) * 0.5f;
                }
            else if (_p[0] == 3)
                {
                _r = (h - _i[2]) * 0.5f;
                }
            for (int i = 0; i < _i.Length; i++)
                {
                _i[i] += _r;
                }
            _r = 0;
            _r2 = 0;
            _r2 = _i[0] + _i[1];
            if (_r2 < h)
                {
                _r = (h - _r2) * 0.5f;
                for (int i = 0; i < _i.Length; i++)
                    {
                    _i[i] += _r;
                    }
                }
            _r = 0;
            _r2 = 0;
            _r2 = _i[3] + _i[2];
            if (_r2 < h)
                {
                _r = (h - _r2) * 0.5f;
                for (int i = 0; i < _i.Length; i++)
                    {
                    _i[i] += _r;
                    }
                }

            _r = 0;
            _r2 = 0;
            _r2 = _i[0] + _i[3];
            if (_r2 < w)
                {
                _r = (w - _r2) * 0.5f;
                for (int i = 0; i < _i.Length; i++)
                    {
                    _i[i] += _r;
                    }
                }
            _r = 0;
            _r2 = 0;
            _r2 = _i[1] + _i[2];
            if (_r2 < w)
                {
                _r = (w - _r2) * 0.5f;
                for (int i = 0; i < _i.Length; i++)
                    {
                    _i[i] += _r;
                    }
                }
            _r = 0;
            _r2 = 0;
            if (_p[0] == 0 || _p[0] == 2)
                {
                _r2 = _i[0] + _i[2];
                if (_r2 < _sdf)
                    {
                    _r = (_sdf - _r2) * 0.4;
                    for (int i = 0; i < _i.Length; i++)
                        {
                        _i[i] += _r;
                        }
                    }
                _r = 0;
                _r2 = 0;
                _r2 = _i[1] + _i[3];
                if (_r2 < _sdf)
                    {
                    _r = (_sdf - _r2) * 0.4;
                    for (int i = 0; i < _i.Length; i++)
                        {
                        _i[i] += _r;
                        }
                    }
                }
            else if (_p[0] == 1 || _p[0] == 3)
                {
                _r2 = _i[1] + _i[3];
                if (_r2 < _sdf)
                    {
                    _r = (_sdf - _r2) * 0.4;
                    for (int i = 0; i < _i.Length; i++)
                        {
                        _i[i] += _r;
                        }
                    }
                _r = 0;
                _r2 = 0;
                _r2 = _i[0] + _i[2];
                if (_r2 < _sdf)
                    {
                    _r = (_sdf - _r2) * 0.4;
                    for (int i = 0; i < _i.Length; i++)
                        {
                        _i[i] += _r;
                        }
                    }
                }
            }


        return _i;
        }

    /// <summary>
    /// Converts a pixel point into distances to the four corners and expresses them as readings
    /// relative to the nearest corner. It then runs those readings through MathFour; a needs at
    /// least two entries.
    /// </summary>
    internal double[] ClickDebug(double[] a)
        {
        double _nBufferW = _sw / _pp;
        double _nBufferH = _sh / _pp;

        double _offsetX;
        double _offsetY;

        // For type 1 the pitches are recomputed from mn, which again leaves the field _pp holding
        // the vertical pitch.
        if (m_nDisplayType == 1)
            {
            var mn0 = SingletonA<Config>.Instance.GetValueDouble("mn", 0);
            var mn1 = SingletonA<Config>.Instance.GetValueDouble("mn", 1);

            _pp = mn0 / 1080;
            _nBufferW = _sw / _pp;

            _pp = mn1 / 1920;
            _nBufferH = _sh / _pp;

            // Offsets are used here as configured, in screen units, whereas the constructor stored
            // them as pixels.
            _offsetX = SingletonA<Config>.Instance.GetValueDouble("offset_2", 0);
            _offsetY = SingletonA<Config>.Instance.GetValueDouble("offset_2", 1);
            }
        else
            {
            _nBufferW = _sw / _pp;
            _nBufferH = _sh / _pp;

            _offsetX = SingletonA<Config>.Instance.GetValueDouble("offset_1", 0);
            _offsetY = SingletonA<Config>.Instance.GetValueDouble("offset_1", 1);
            }

        // Converts pixels to screen units: the rounded pixel times _sw/w, plus the offset.
        double x = _sw * Math.Round(a[0]) / _nBufferW;
        double y = _sh * Math.Round(a[1]) / _nBufferH;

        x += _offsetX;
        y += _offsetY;

        // Distances are listed in the corner order DataProcessing expects.
        double _ccc1 = Distance(x, y, 0, 0);
        double _ccc2 = Distance(x, y, 0, _sh);
        double _ccc3 = Distance(x, y, _sw, _sh);
        double _ccc4 = Distance(x, y, _sw, 0);

        double[] _cr12 = { _ccc1, _ccc2, _ccc3, _ccc4 };
        double[] _cr2 = { _ccc1, _ccc2, _ccc3, _ccc4 };
        // Corner tags are sorted alongside the distances, so _cr3[0] names the nearest corner.
        int[] _cr3 = { 48, 49, 50, 51 };

        for (int i = 0; i < _cr2.Length; i++)
            {
            for (int j = i + 1; j < _cr2.Length; j++)
                {
                if (_cr2[i] > _cr2[j])
                    {
                    var _temp = _cr2[i];
                    _cr2[i] = _cr2[j];
                    _cr2[j] = _temp;

                    var _temp2 = _cr3[i];
                    _cr3[i] = _cr3[j];
                    _cr3[j] = _temp2;
                    }
                }
            }

        for (int i = 0; i < _cr12.Length; i++)
            {
            // Undoes the _spv*_xv*1000 scaling; the op calibration is not reversed.
            _cr12[i] = (_cr12[i] / _spv) / _xv * 0.001f;
            }

        double _cc1 = 0;
        if (_cr3[0] == 48)
            {
            _cc1 = _cr12[0];
            }
        else if (_cr3[0] == 49)
            {
            _cc1 = _cr12[1];
            }
        else if (_cr3[0] == 50)
            {
            _cc1 = _cr12[2];
            }
        else if (_cr3[0] == 51)
            {
            _cc1 = _cr12[3];
            }

        // Subtracting the nearest corner's value makes that corner 0 and leaves the rest as
        // differences, rounded half to even. Example: {3.5, 6, 8.25, 7} becomes {0, 2, 5, 4}.
        for (int i = 0; i < _cr12.Length; i++)
            {
            _cr12[i] -= _cc1;
            _cr12[i] = Math.Round(_cr12[i]);
            }

        string _cc2 = "C1 : " + _cr12[0] + ", C2 : " + _cr12[1]
            + ", C3 : " + _cr12[2] + ", C4 " + _cr12[3];

        WriteLog(_cc2);
        return MathFour(_cr12);
        }
    }
