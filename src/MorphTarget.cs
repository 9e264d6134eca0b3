/*
 * Refers to one morph weight by index on a Shape. With a null shape it does nothing, GetWeight
 * returns 0 and IsValid returns false.
 */
namespace Briletro
{
    public class MorphTarget
    {
        private Shape _shape;
        private int _index;

        public MorphTarget (Shape shape, int index)
        {
            _shape = shape;
            _index = index;
        }

        public void SetWeight (float weight)
        {
            if (_shape != null) {
                _shape.SetMorphWeight(_index, weight);
            }
        }

        public float GetWeight ()
        {
            return _shape != null ? _shape.GetMorphWeight(_index) : 0f;
        }

        public bool IsValid ()
        {
            return _shape != null;
        }
    }
}
