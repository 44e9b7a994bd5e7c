// Stand-in for the Kryz.CharacterStats library: src/ only imports the namespace.
namespace Kryz.CharacterStats {
    public enum StatModType { Flat = 100, PercentAdd = 200, PercentMult = 300 }
}
