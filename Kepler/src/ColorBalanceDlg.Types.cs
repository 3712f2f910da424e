namespace Kepler {
  /// <summary>
  /// One tile of the colour-balance tile list: its index in the source (-1 for the whole image)
  /// and its name.
  /// </summary>
  public class ColorBalanceObject {
    public int iTileId;
    public string stName;

    public ColorBalanceObject(int tileId, string name) {
      iTileId = tileId;
      stName = name;
    }

    public override string ToString() {
      return stName;
    }
  }

  /// <summary>
  /// An entry of the histogram band list: the band (counted from 0) and its label.
  /// </summary>
  public class ColorBalanceHistogramSelectObject {
    public HistogramSelectENUM eiBand;
    public string stName;

    public ColorBalanceHistogramSelectObject(HistogramSelectENUM band, string name) {
      eiBand = band;
      stName = name;
    }

    public override string ToString() {
      return stName;
    }
  }
}
