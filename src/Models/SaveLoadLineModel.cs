/*
 * Describes a saved line setup as a name, a generator, a load and an array of elements, each
 * either a line section or a loop that reports a fixed type string. Setters on the nested types
 * throw ArgumentOutOfRangeException for out-of-range values, so bad data fails as each property is
 * assigned rather than later.
 */
namespace LongLine.Models;

public class SaveLoadLineModel
{
    public string Name { get; set; }

    public GeneratorModel Generator { get; init; }

    public LoadModel Load { get; init; }

    public LineElement[] Elements { get; init; }

    public class GeneratorModel
    {
        private double _Frequency;

        /// <summary>
        /// Being required, it must appear in the object initializer, and zero or negative values
        /// throw.
        /// </summary>
        public required double Frequency
        {
            get => _Frequency;
            set => _Frequency = value > 0
                ? value
                : throw new ArgumentOutOfRangeException(nameof(value), value, "Значение частоты должно быть больше 0");
        }

        public double Power
        {
            get => _Power;
            set => _Power = value > 0
                ? value
                : throw new ArgumentOutOfRangeException(nameof(value), value, "Значение мощности должно быть больше 0");
        }

        /// <summary>
        /// Power stays 1 unless assigned, and any assigned value must be strictly positive.
        /// </summary>
        private double _Power = 1;
    }

    public class LoadModel
    {
        private double _Re;

        /// <summary>
        /// Re must be strictly positive, stricter than the zero that Load accepts; Im has no
        /// restriction.
        /// </summary>
        public double Re { get => _Re; set => _Re = value > 0 ? value : throw new ArgumentOutOfRangeException(nameof(value), value, "Значение активной части сопротивления должно быть больше 0"); }
        public double Im { get; set; }
    }

    public abstract class LineElement;

    public class Line : LineElement
    {
        /// <summary>
        /// W stays 50 unless set; Length and Losses accept zero, while W rejects it.
        /// </summary>
        private readonly double _W = 50;
        private readonly double _Length;
        private readonly double _Losses;

        public string Type => "line";
        public double Length { get => _Length; init => _Length = value >= 0 ? value : throw new ArgumentOutOfRangeException(nameof(value), value ,"Длина линии должна быть больше 0"); }

        public double W { get => _W; init => _W = value > 0 ? value : throw new ArgumentOutOfRangeException(nameof(value), value, "Импеданс линии должен быть больше 0"); }
        public double Losses { get => _Losses; init => _Losses = value >= 0 ? value : throw new ArgumentOutOfRangeException(nameof(value), value, "Потери в линии должны быть больше 0"); }
    }

    public class Loop : LineElement
    {
        public string Type => "loop";
        public double Impedance { get; init; }
        public bool Parallel { get; set; }
    }
}
