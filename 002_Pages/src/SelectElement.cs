/// <summary>
/// Selectable element contract that gives an output value, a view string and equality against Self.
/// </summary>
public interface SelectElement<Self, OutType>
{
	OutType output();

	string view();

	bool equals(Self other);
}
