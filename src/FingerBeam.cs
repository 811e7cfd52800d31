/*
 * Draws a growing beam from start, middle and end sprites. StartSkill caches sizes and components
 * and calls InitBeam to set the base length; Update then lengthens it at moveSpeed per second. The
 * end point, box collider and stretched middle sprite are recomputed from that length each time.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections.Generic;

public class FingerBeam : BaseSkill
{
    //
    // Fields
    //
    public float height;

    public Transform startPoint;

    public Transform midPoint;

    public Transform endPoint;

    public float moveSpeed = 1f;
    //
    // Private Fields
    //
    float _midWidth;

    float _startWidth;

    float _endWidth;

    Material _midMaterial;

    float _length;

    BoxCollider2D _collider;

    List<int> _hitList;

    /// <summary>
    /// Set to +1 or -1 from the sign of localScale.x in InitBeam, so a mirrored object grows the
    /// beam the other way.
    /// </summary>
    float _direction = 1f;

    private void UpdateBeamLength()
    {
        var dirVector = startPoint.right * _direction;

		_length = _length + moveSpeed * Time.deltaTime;
		endPoint.position = startPoint.position + (dirVector * _length);

        var newSize = _collider.size;
        newSize.x = _length;

        _collider.size = newSize;
        // The offset is half the length on x and zero on y, so the box spans from the origin to
        // the beam's end instead of being centred on the origin.
        newSize.y = 0f;
        newSize.x = newSize.x / 2f;

        _collider.offset = newSize;

        var localScale = midPoint.localScale;
        // With start and end widths of 10 and a middle width of 20, a length of 80 gives (80 - 10
        // - 10) / 20 = 3, and the texture repeats three times to match.
        localScale.x = (_length - _startWidth - _endWidth) / _midWidth;

        midPoint.localScale = localScale;
        _midMaterial.mainTextureScale = new Vector2(localScale.x, 1f);
	}

    public override void StartSkill(BaseCharacter _owner)
    {
        base.StartSkill(_owner);
        // The first call caches the sprite widths and components; later calls on a reused object
        // only clear the hit list.
        if (_hitList == null)
        {
            _hitList = new List<int>();
            _midMaterial = midPoint.GetComponent<SpriteRenderer>().material;
            _startWidth = startPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
            _midWidth = midPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
            _endWidth = endPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
            _collider = GetComponent<BoxCollider2D>();
        }
        else
        {
            _hitList.Clear();
        }
        InitBeam();
    }

    private void OnDrawGizmos()
    {
    }

    private void InitBeam()
    {
        _direction = base.transform.localScale.x > 0f ? 1f : -1f;

        // The beam starts as the sum of the three sprite widths, which is why the middle scale is
        // reset to 1.
        _length = _startWidth + _midWidth + _endWidth;

        var dirVector = startPoint.right * _direction;
        endPoint.position = startPoint.position + (dirVector * _length);

		var newSize = _collider.size;
        newSize.x = _length;
        _collider.size = newSize;

        newSize.y = 0f;
        newSize.x = newSize.x / 2f;
        _collider.offset = newSize;

        var midScale = midPoint.localScale;
        midScale.x = 1f;
        midPoint.localScale = midScale;
    }

    private void Update()
    {
        UpdateBeamLength();
    }
}
