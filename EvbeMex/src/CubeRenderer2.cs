/*
 * Draws a 3x3x3 puzzle cube with Direct3D one tile at a time and animates a quarter turn of one
 * layer over successive frames. Callers set the cube, vertex buffer, settings and turn direction,
 * and optionally a rotating side and up to three blinking highlight tiles, then call Draw or
 * DrawAnimated once per frame. While a side is turning, RotateSide first draws the turning face
 * and the neighbouring strips at the current angle, and the rest pass draws every face at rest
 * with those parts cut out, using getEdges as the shared map of what moves. When the angle passes
 * a quarter turn, the Cube model itself is rotated, the turn ends and the settings counter goes up
 * by one. A small form class at the end hands a renderer to its base.
 */
using System;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using RubixCube;
using RubixCube.Utils;
using CustomVertex = Microsoft.DirectX.Direct3D.CustomVertex;
using Device = Microsoft.DirectX.Direct3D.Device;


/// <summary>
/// Drawing state is shared through fields: _d is replaced at the start of each DrawAnimated call
/// and read by every private drawing method, so those methods work only inside a draw pass, while
/// _theta and RotatingSide carry a turn from one frame to the next.
/// </summary>
public sealed class CubeRenderer2
{
	/// <summary>
	/// The cube and vertex buffer must be set before any draw; settings are read while a turn is in
	/// progress or while a highlight is set.
	/// </summary>
	public CubeRenderer2()
	{
	}

	public bool GetAnimating()
	{
		return _animating;
	}

	public void SetAnimating(bool animating)
	{
		_animating = animating;
	}

	/// <summary>
	/// Fills one of three highlight slots; i outside 1 to 3 throws a plain Exception, so the
	/// default branch is never reached. A null side makes the slot match nothing, and when two
	/// slots name the same side, DrawFace uses the lower-numbered one.
	/// </summary>
	public void SetLayerPositions(int i, SidePosition? sidePosition, FacePosition? facePosition)
	{
		if (i < 1 || i > 3)
		{
			throw new Exception();
		}
		switch (i)
		{
			case 1:
				highlight1Side = sidePosition;
				highlight1Face = facePosition;
				break;
			case 2:
				highlight2Side = sidePosition;
				highlight2Face = facePosition;
				break;
			case 3:
				highlight3Side = sidePosition;
				highlight3Face = facePosition;
				break;
			default:
				break;
		}
	}

	public void SetCube(Cube _cube)
	{
		this._cube = _cube;
	}

	public Cube GetCube()
	{
		return _cube;
	}

	public void SetVertexBuffer(VertexBuffer _vertices)
	{
		this._vertices = _vertices;
	}

	public VertexBuffer GetVertexBuffer()
	{
		return _vertices;
	}

	public void SetRotateDirection(RotateDirection _rotateDirection)
	{
		this._rotateDirection = _rotateDirection;
	}

	public RotateDirection GetRotateDirection()
	{
		return _rotateDirection;
	}

	/// <summary>
	/// The angle is in radians. RotateSide only adds to it, so a value already at or above PI/2
	/// makes the next turning frame finish the turn at once.
	/// </summary>
	public void SetAngle(float _theta)
	{
		this._theta = _theta;
	}

	public float GetAngle()
	{
		return _theta;
	}

	/// <summary>
	/// A non-null side starts a turn on the next DrawAnimated call; RotateSide sets it back to null
	/// when the turn is finished.
	/// </summary>
	public void SetRotatingSide(SidePosition? rotatingSide)
	{
		RotatingSide = rotatingSide;
	}

	public SidePosition? GetRotatingSide()
	{
		return RotatingSide;
	}

	public void SetSettings(AppSettings settings)
	{
		_settings = settings;
	}

	public AppSettings GetSettings()
	{
		return _settings;
	}

	public void Draw(Device d)
	{
		// A speed of 1 advances a turning layer by exactly one angle step per call.
		DrawAnimated(d, 1);
	}

	/// <summary>
	/// speed scales the per-frame angle step and has no effect when no side is turning. The moving
	/// layer is drawn before the resting faces, and the two passes split the tiles so that none is
	/// drawn both moving and at rest.
	/// </summary>
	public void DrawAnimated(Device d, float speed)
	{
		_d = d;
		// The side is kept: on a turn's last frame RotateSide clears RotatingSide after drawing the layer.
		var turningSide = RotatingSide;
		if (turningSide.HasValue)
		{
			RotateSide(_cube, turningSide, speed);
		}

		// With no turn, every edge comes back NONE and all six faces are drawn whole.
		getEdges(turningSide, out var topEdgePos, out var rightEdgePos, out var bottomEdgePos, out var leftEdgePos,
			out var rowEdgePos, out var columnEdgePos);
		// GetTileRackMatrix multiplies by the current World, so World is put back after each face;
		// without the restore, each face's placement would stack onto the previous one.
		var currWorld = _d.Transform.World;
		_d.Transform.World = GetTileRackMatrix(SidePosition.TOP, null);
		DrawFace(topEdgePos, SidePosition.TOP);
		_d.Transform.World = currWorld;
		_d.Transform.World = GetTileRackMatrix(SidePosition.RIGHT, null);
		DrawFace(rightEdgePos, SidePosition.RIGHT);
		_d.Transform.World = currWorld;
		_d.Transform.World = GetTileRackMatrix(SidePosition.BOTTOM, null);
		DrawFace(bottomEdgePos, SidePosition.BOTTOM);
		_d.Transform.World = currWorld;
		_d.Transform.World = GetTileRackMatrix(SidePosition.LEFT, null);
		DrawFace(leftEdgePos, SidePosition.LEFT);
		_d.Transform.World = currWorld;
		_d.Transform.World = GetTileRackMatrix(SidePosition.ROW, null);
		DrawFace(rowEdgePos, SidePosition.ROW);
		_d.Transform.World = currWorld;
		_d.Transform.World = GetTileRackMatrix(SidePosition.COLUMN, null);
		DrawFace(columnEdgePos, SidePosition.COLUMN);
		_d.Transform.World = currWorld;
	}

	/// <summary>
	/// Slots are tested in the order 1, 2, 3, and the first whose side matches supplies the tile to
	/// blink.
	/// </summary>
	private void DrawFace(EdgePosition edge, SidePosition side)
	{
		if (highlight1Side.Equals(side))
		{
			DrawFace(_cube.GetSide(side), edge, highlight1Face);
		}
		else if (highlight2Side.Equals(side))
		{
			DrawFace(_cube.GetSide(side), edge, highlight2Face);
		}
		else if (highlight3Side.Equals(side))
		{
			DrawFace(_cube.GetSide(side), edge, highlight3Face);
		}
		else
		{
			DrawFace(_cube.GetSide(side), edge, null);
		}
	}

	/// <summary>
	/// The turning face spins about its own normal, while the neighbour strips swing about the
	/// world axis through the cube centre through GetTileRackMatrix. After drawing, the method
	/// either advances the angle or finishes the turn.
	/// </summary>
	private void RotateSide(Cube aCube, SidePosition? side, float speed)
	{
		if (!side.HasValue)
		{
			return;
		}

		var aSide = aCube.GetSide(side.Value);
		var aT = _theta;
		// A clockwise turn negates the angle, as GetTileRackMatrix does with its dir factor.
		if (_rotateDirection.Equals(RotateDirection.CLOCKWISE))
		{
			aT *= -1;
		}

		var aWorld = _d.Transform.World;
		{
			// RotationZ stands on the left, and under the row-vector convention that is applied
			// first, so the face turns in its own plane before being placed on the cube.
			_d.Transform.World = Matrix.RotationZ(aT) * GetTileRackMatrix(side.Value, null);
			// NONE draws all nine tiles, and no highlight is shown on the turning face.
			DrawFace(aSide, EdgePosition.NONE, null);
			_d.Transform.World = aWorld;
		}

		getEdges(side, out var topEdgePos, out var rightEdgePos, out var bottomEdgePos, out var leftEdgePos,
			out var rowEdgePos, out var columnEdgePos);
		// ALL (the turning face) and NONE (the opposite face) have no strip to swing; DrawStrip
		// would throw on ALL.
		if (!topEdgePos.Equals(EdgePosition.ALL) && !topEdgePos.Equals(EdgePosition.NONE))
		{
			_d.Transform.World = GetTileRackMatrix(SidePosition.TOP, side);
			DrawStrip(topEdgePos, aCube.GetSide(SidePosition.TOP));
			_d.Transform.World = aWorld;
		}

		if (!rightEdgePos.Equals(EdgePosition.ALL) && !rightEdgePos.Equals(EdgePosition.NONE))
		{
			_d.Transform.World = GetTileRackMatrix(SidePosition.RIGHT, side);
			DrawStrip(rightEdgePos, aCube.GetSide(SidePosition.RIGHT));
			_d.Transform.World = aWorld;
		}

		if (!bottomEdgePos.Equals(EdgePosition.ALL) && !bottomEdgePos.Equals(EdgePosition.NONE))
		{
			_d.Transform.World = GetTileRackMatrix(SidePosition.BOTTOM, side);
			DrawStrip(bottomEdgePos, aCube.GetSide(SidePosition.BOTTOM));
			_d.Transform.World = aWorld;
		}

		if (!leftEdgePos.Equals(EdgePosition.ALL) && !leftEdgePos.Equals(EdgePosition.NONE))
		{
			_d.Transform.World = GetTileRackMatrix(SidePosition.LEFT, side);
			DrawStrip(leftEdgePos, aCube.GetSide(SidePosition.LEFT));
			_d.Transform.World = aWorld;
		}

		if (!rowEdgePos.Equals(EdgePosition.ALL) && !rowEdgePos.Equals(EdgePosition.NONE))
		{
			_d.Transform.World = GetTileRackMatrix(SidePosition.ROW, side);
			DrawStrip(rowEdgePos, aCube.GetSide(SidePosition.ROW));
			_d.Transform.World = aWorld;
		}

		if (!columnEdgePos.Equals(EdgePosition.ALL) && !columnEdgePos.Equals(EdgePosition.NONE))
		{
			_d.Transform.World = GetTileRackMatrix(SidePosition.COLUMN, side);
			DrawStrip(columnEdgePos, aCube.GetSide(SidePosition.COLUMN));
			_d.Transform.World = aWorld;
		}

		if (RotatingSide != null)
		{
			// Until the layer reaches a quarter turn (PI/2), the angle grows each frame by the
			// settings' angle step scaled by speed. For example, an angle step of 0.1 with speed 1
			// takes 16 frames to pass PI/2. The step can overshoot, and the final frame still
			// draws at the overshot angle.
			if (_theta < PI / 2)
			{
				_theta += _settings.GetAngleStep() * speed;
			}
			else
			{
				// The Cube model is rotated here, after the animation has finished, so every
				// earlier frame of the turn draws the pre-turn colours.
				if (_rotateDirection.Equals(RotateDirection.COUNTER_CLOCKWISE))
				{
					aCube.RotateSideAntiClockwise(RotatingSide.Value);
				}
				else
				{
					aCube.RotateSideClockwise(RotatingSide.Value);
				}

				// Clearing RotatingSide ends the turn, and later frames skip RotateSide until a
				// new side is set. The counter goes up once per finished turn.
				RotatingSide = null;
				_settings.SetCounter(_settings.GetCounter() + 1);
			}
		}
	}

	/// <summary>
	/// For the turning side, these are the edge strips of each neighbour that move with it. ALL
	/// marks the turning face itself, and NONE marks the opposite face or the idle state. Both draw
	/// paths depend on this table, so a change must be mirrored in the tile choices of both
	/// DrawStrip and DrawFace.
	/// </summary>
	private static void getEdges(SidePosition? side, out EdgePosition topEdgePos, out EdgePosition rightEdgePos,
		out EdgePosition bottomEdgePos, out EdgePosition leftEdgePos, out EdgePosition rowEdgePos,
		out EdgePosition columnEdgePos)
	{
		// Every edge starts as NONE, so a null side, or any value the switch does not list, leaves
		// all faces drawn whole.
		topEdgePos = bottomEdgePos = leftEdgePos = rightEdgePos = rowEdgePos = columnEdgePos = EdgePosition.NONE;
		if (side == null)
		{
			return;
		}

		switch (side)
		{
			// For TOP, the BOTTOM, LEFT, RIGHT and ROW faces each lose their TOP strip to the
			// turn, and COLUMN, the opposite face, stays whole.
			case SidePosition.TOP:
				topEdgePos = EdgePosition.ALL;
				bottomEdgePos = EdgePosition.TOP;
				leftEdgePos = EdgePosition.TOP;
				rightEdgePos = EdgePosition.TOP;
				columnEdgePos = EdgePosition.NONE;
				rowEdgePos = EdgePosition.TOP;
				break;
			case SidePosition.RIGHT:
				topEdgePos = EdgePosition.BOTTOM;
				bottomEdgePos = EdgePosition.BOTTOM;
				rightEdgePos = EdgePosition.ALL;
				leftEdgePos = EdgePosition.NONE;
				columnEdgePos = EdgePosition.BOTTOM;
				rowEdgePos = EdgePosition.RIGHT;
				break;
			case SidePosition.BOTTOM:
				topEdgePos = EdgePosition.LEFT;
				bottomEdgePos = EdgePosition.ALL;
				rightEdgePos = EdgePosition.RIGHT;
				leftEdgePos = EdgePosition.BOTTOM;
				columnEdgePos = EdgePosition.TOP;
				rowEdgePos = EdgePosition.NONE;
				break;
			case SidePosition.LEFT:
				topEdgePos = EdgePosition.RIGHT;
				bottomEdgePos = EdgePosition.RIGHT;
				rightEdgePos = EdgePosition.NONE;
				leftEdgePos = EdgePosition.ALL;
				columnEdgePos = EdgePosition.RIGHT;
				rowEdgePos = EdgePosition.BOTTOM;
				break;
			case SidePosition.ROW:
				topEdgePos = EdgePosition.TOP;
				bottomEdgePos = EdgePosition.NONE;
				rightEdgePos = EdgePosition.BOTTOM;
				leftEdgePos = EdgePosition.RIGHT;
				columnEdgePos = EdgePosition.LEFT;
				rowEdgePos = EdgePosition.ALL;
				break;
			case SidePosition.COLUMN:
				topEdgePos = EdgePosition.NONE;
				bottomEdgePos = EdgePosition.LEFT;
				rightEdgePos = EdgePosition.LEFT;
				leftEdgePos = EdgePosition.LEFT;
				columnEdgePos = EdgePosition.ALL;
				rowEdgePos = EdgePosition.LEFT;
				break;
		}
	}

	/// <summary>
	/// Builds the world matrix for one face of tiles. mTile turns the local tile plane, whose tiles
	/// lie at offsets -1 to 1 with their normal along local -Z, so that it faces outward, and moves
	/// it 1.5 from the centre, where the 3-unit faces meet at the edges. For example, TOP's centre
	/// tile lands at (0, 1.5, 0), and RotationX(PI/2) turns the normal (0, 0, -1) into (0, 1, 0),
	/// pointing away from the centre.
	/// </summary>
	private Matrix GetTileRackMatrix(SidePosition sidePosition, SidePosition? rotatingSide)
	{
		var mTile = Matrix.Identity;
		switch (sidePosition)
		{
			case SidePosition.TOP:
				mTile *= Matrix.RotationX(PI / 2) * Matrix.Translation(0, 1.5f, 0);
				break;
			case SidePosition.RIGHT:
				mTile *= Matrix.RotationY(PI / 2) * Matrix.Translation(-1.5f, 0, 0);
				break;
			case SidePosition.BOTTOM:
				mTile *= Matrix.Translation(0, 0, -1.5f);
				break;
			case SidePosition.LEFT:
				mTile *= Matrix.RotationY(-PI / 2) * Matrix.Translation(1.5f, 0, 0);
				break;
			case SidePosition.ROW:
				mTile *= Matrix.RotationY(PI) * Matrix.Translation(0, 0, 1.5f);
				break;
			case SidePosition.COLUMN:
				mTile *= Matrix.RotationX(-PI / 2) * Matrix.Translation(0, -1.5f, 0);
				break;
		}

		// dir flips the sign of every swing angle for clockwise turns.
		var dir = 1;
		if (_rotateDirection.Equals(RotateDirection.CLOCKWISE))
		{
			dir = -1;
		}

		var mRotate = Matrix.Identity;
		// With no rotating side, mRotate stays identity and the face sits at rest. The two faces
		// on each axis (TOP and COLUMN on Y, RIGHT and LEFT on X, BOTTOM and ROW on Z) take
		// opposite signs, since they lie on opposite sides of the centre.
		if (rotatingSide != null)
		{
			switch (rotatingSide.GetValueOrDefault())
			{
				case SidePosition.TOP:
					mRotate = Matrix.RotationY(-_theta * dir);
					break;
				case SidePosition.COLUMN:
					mRotate = Matrix.RotationY(_theta * dir);
					break;
				case SidePosition.RIGHT:
					mRotate = Matrix.RotationX(_theta * dir);
					break;
				case SidePosition.LEFT:
					mRotate = Matrix.RotationX(-_theta * dir);
					break;
				case SidePosition.BOTTOM:
					mRotate = Matrix.RotationZ(_theta * dir);
					break;
				case SidePosition.ROW:
					mRotate = Matrix.RotationZ(-_theta * dir);
					break;
			}
		}

		// The order counts: placement first, then the swing about the cube centre, then the
		// caller's World, so the whole cube still follows the outer transform.
		return mTile * mRotate * _d.Transform.World;
	}

	/// <summary>
	/// This draws only the three tiles of one edge strip, the part that moves with the turning
	/// layer. It is the complement of DrawFace, which draws everything except
	/// that strip. ALL has no strip and throws.
	/// </summary>
	private void DrawStrip(EdgePosition edge, Side side)
	{
		if (edge == EdgePosition.ALL)
		{
			throw new NotImplementedException();
		}

		var tlFace = ColorHelper.GetHex(side.GetFace(FacePosition.TOP_LEFT).Colour);
		var tcFace = ColorHelper.GetHex(side.GetFace(FacePosition.TOP_CENTER).Colour);
		var trFace = ColorHelper.GetHex(side.GetFace(FacePosition.TOP_RIGHT).Colour);
		var mlFace = ColorHelper.GetHex(side.GetFace(FacePosition.MIDDLE_LEFT).Colour);
		var mcFace = ColorHelper.GetHex(side.GetFace(FacePosition.MIDDLE_CENTER).Colour);
		var mrFace = ColorHelper.GetHex(side.GetFace(FacePosition.MIDDLE_RIGHT).Colour);
		var blFace = ColorHelper.GetHex(side.GetFace(FacePosition.BOTTOM_LEFT).Colour);
		var bcFace = ColorHelper.GetHex(side.GetFace(FacePosition.BOTTOM_CENTER).Colour);
		var brFace = ColorHelper.GetHex(side.GetFace(FacePosition.BOTTOM_RIGHT).Colour);
		// Each tile offset is applied on top of this saved World; the method leaves World at the
		// last tile's matrix, and its caller restores it.
		var _mWorld = _d.Transform.World;
		// Offsets are in tile units with +y up: TOP takes the y=+1 row, RIGHT the x=+1 column,
		// BOTTOM the x=-1 column and LEFT the y=-1 row. A corner belongs to two strips, which is
		// why conditions are shared, and NONE matches no branch and draws nothing.
		if (edge.Equals(EdgePosition.TOP) || edge.Equals(EdgePosition.BOTTOM))
		{
			_d.Transform.World = Matrix.Translation(-1, 1, 0) * _mWorld;
			DrawTile(tlFace);
		}

		if (edge.Equals(EdgePosition.TOP))
		{
			_d.Transform.World = Matrix.Translation(0, 1, 0) * _mWorld;
			DrawTile(tcFace);
		}

		if (edge.Equals(EdgePosition.TOP) || edge.Equals(EdgePosition.RIGHT))
		{
			_d.Transform.World = Matrix.Translation(1, 1, 0) * _mWorld;
			DrawTile(trFace);
		}

		if (edge.Equals(EdgePosition.BOTTOM))
		{
			_d.Transform.World = Matrix.Translation(-1, 0, 0) * _mWorld;
			DrawTile(mlFace);
		}

		if (edge.Equals(EdgePosition.RIGHT))
		{
			_d.Transform.World = Matrix.Translation(1, 0, 0) * _mWorld;
			DrawTile(mrFace);
		}

		if (edge.Equals(EdgePosition.LEFT) || edge.Equals(EdgePosition.BOTTOM))
		{
			_d.Transform.World = Matrix.Translation(-1, -1, 0) * _mWorld;
			DrawTile(blFace);
		}

		if (edge.Equals(EdgePosition.LEFT))
		{
			_d.Transform.World = Matrix.Translation(0, -1, 0) * _mWorld;
			DrawTile(bcFace);
		}

		if (edge.Equals(EdgePosition.LEFT) || edge.Equals(EdgePosition.RIGHT))
		{
			_d.Transform.World = Matrix.Translation(1, -1, 0) * _mWorld;
			DrawTile(brFace);
		}
	}

	/// <summary>
	/// This draws a face minus the strip given by edge, and skips the face entirely for ALL. A tile
	/// matching facePosition is drawn orange, unlit, while the current millisecond (0–999) is below
	/// GetHighlightMilliseconds. That gives a blink on a one-second cycle; a value of 500 lights it
	/// for half of each second.
	/// </summary>
	private void DrawFace(Side side, EdgePosition edge, FacePosition? facePosition)
	{
		if (edge.Equals(EdgePosition.ALL))
		{
			return;
		}

		var tlFace = ColorHelper.GetHex(side.GetFace(FacePosition.TOP_LEFT).Colour);
		var tcFace = ColorHelper.GetHex(side.GetFace(FacePosition.TOP_CENTER).Colour);
		var trFace = ColorHelper.GetHex(side.GetFace(FacePosition.TOP_RIGHT).Colour);
		var mlFace = ColorHelper.GetHex(side.GetFace(FacePosition.MIDDLE_LEFT).Colour);
		var mcFace = ColorHelper.GetHex(side.GetFace(FacePosition.MIDDLE_CENTER).Colour);
		var mrFace = ColorHelper.GetHex(side.GetFace(FacePosition.MIDDLE_RIGHT).Colour);
		var blFace = ColorHelper.GetHex(side.GetFace(FacePosition.BOTTOM_LEFT).Colour);
		var bcFace = ColorHelper.GetHex(side.GetFace(FacePosition.BOTTOM_CENTER).Colour);
		var brFace = ColorHelper.GetHex(side.GetFace(FacePosition.BOTTOM_RIGHT).Colour);
		// A highlighted tile swaps its own colour for this one.
		var colorToLight = Color.DarkOrange.ToArgb();
		var atWorld = _d.Transform.World;
		if (!edge.Equals(EdgePosition.TOP) && !edge.Equals(EdgePosition.BOTTOM))
		{
			if (facePosition.Equals(FacePosition.TOP_LEFT) && DateTime.Now.Millisecond < _settings.GetHighlightMilliseconds())
			{
				// Lighting is turned off for this tile only; DrawTile turns it back on after
				// drawing.
				_d.RenderState.Lighting = false;
				tlFace = colorToLight;
			}

			_d.Transform.World = Matrix.Translation(-1, 1, 0) * atWorld;
			DrawTile(tlFace);
		}

		if (!edge.Equals(EdgePosition.TOP))
		{
			if (facePosition.Equals(FacePosition.TOP_CENTER) && DateTime.Now.Millisecond < _settings.GetHighlightMilliseconds())
			{
				_d.RenderState.Lighting = false;
				tcFace = colorToLight;
			}

			_d.Transform.World = Matrix.Translation(0, 1, 0) * atWorld;
			DrawTile(tcFace);
		}

		if (!edge.Equals(EdgePosition.TOP) && !edge.Equals(EdgePosition.RIGHT))
		{
			if (facePosition.Equals(FacePosition.TOP_RIGHT) && DateTime.Now.Millisecond < _settings.GetHighlightMilliseconds())
			{
				_d.RenderState.Lighting = false;
				trFace = colorToLight;
			}

			_d.Transform.World = Matrix.Translation(1, 1, 0) * atWorld;
			DrawTile(trFace);
		}

		if (!edge.Equals(EdgePosition.BOTTOM))
		{
			if (facePosition.Equals(FacePosition.MIDDLE_LEFT) && DateTime.Now.Millisecond < _settings.GetHighlightMilliseconds())
			{
				_d.RenderState.Lighting = false;
				mlFace = colorToLight;
			}

			_d.Transform.World = Matrix.Translation(-1, 0, 0) * atWorld;
			DrawTile(mlFace);
		}

		// The centre tile belongs to no strip, so it is drawn for every edge except ALL, which has
		// already returned.
		if (facePosition.Equals(FacePosition.MIDDLE_CENTER) && DateTime.Now.Millisecond < _settings.GetHighlightMilliseconds())
		{
			_d.RenderState.Lighting = false;
			mcFace = colorToLight;
		}

		_d.Transform.World = Matrix.Translation(0, 0, 0) * atWorld;
		DrawTile(mcFace);
		if (!edge.Equals(EdgePosition.RIGHT))
		{
			if (facePosition.Equals(FacePosition.MIDDLE_RIGHT) && DateTime.Now.Millisecond < _settings.GetHighlightMilliseconds())
			{
				_d.RenderState.Lighting = false;
				mrFace = colorToLight;
			}

			_d.Transform.World = Matrix.Translation(1, 0, 0) * atWorld;
			DrawTile(mrFace);
		}

		if (!edge.Equals(EdgePosition.LEFT) && !edge.Equals(EdgePosition.BOTTOM))
		{
			if (facePosition.Equals(FacePosition.BOTTOM_LEFT) && DateTime.Now.Millisecond < _settings.GetHighlightMilliseconds())
			{
				_d.RenderState.Lighting = false;
				blFace = colorToLight;
			}

			_d.Transform.World = Matrix.Translation(-1, -1, 0) * atWorld;
			DrawTile(blFace);
		}

		if (!edge.Equals(EdgePosition.LEFT))
		{
			if (facePosition.Equals(FacePosition.BOTTOM_CENTER) && DateTime.Now.Millisecond < _settings.GetHighlightMilliseconds())
			{
				_d.RenderState.Lighting = false;
				bcFace = colorToLight;
			}

			_d.Transform.World = Matrix.Translation(0, -1, 0) * atWorld;
			DrawTile(bcFace);
		}

		if (!edge.Equals(EdgePosition.LEFT) && !edge.Equals(EdgePosition.RIGHT))
		{
			if (facePosition.Equals(FacePosition.BOTTOM_RIGHT) && DateTime.Now.Millisecond < _settings.GetHighlightMilliseconds())
			{
				_d.RenderState.Lighting = false;
				brFace = colorToLight;
			}

			_d.Transform.World = Matrix.Translation(1, -1, 0) * atWorld;
			DrawTile(brFace);
		}
	}

	/// <summary>
	/// Draws one tile centred at the local origin: a coloured square 0.92 units wide and a black
	/// square 1 unit wide behind it. Both go through the same buffer, which is locked whole and
	/// refilled for each square, so it must hold at least four PositionNormalColored vertices.
	/// </summary>
	private void DrawTile(int tileColor)
	{
		// Draw Color Tile
		var vertices = _vertices.Lock(0, 0, LockFlags.None);
		// The colour square sits 0.02 units toward the normal side, which the face matrices turn
		// outward, so it lies in front of the black square. With tiles 1 unit apart, 0.08 units of
		// black show between the colours of neighbouring tiles.
		CustomVertex.PositionNormalColored c1 = new CustomVertex.PositionNormalColored(-0.46f, -0.46f, -0.02f, 0, 0, -1, tileColor);
		CustomVertex.PositionNormalColored c2 = new CustomVertex.PositionNormalColored(-0.46f, 0.46f, -0.02f, 0, 0, -1, tileColor);
		CustomVertex.PositionNormalColored c3 = new CustomVertex.PositionNormalColored(0.46f, 0.46f, -0.02f, 0, 0, -1, tileColor);
		CustomVertex.PositionNormalColored c4 = new CustomVertex.PositionNormalColored(0.46f, -0.46f, -0.02f, 0, 0, -1, tileColor);
		vertices.Write(c1);
		vertices.Write(c2);
		vertices.Write(c3);
		vertices.Write(c4);
		_vertices.Unlock();
		_d.SetStreamSource(0, _vertices, 0);
		_d.VertexFormat = VertexFormats.PositionNormal | VertexFormats.Diffuse;
		// Four vertices drawn as a triangle fan make the two triangles of the square.
		_d.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);

		// Draw black background
		vertices = _vertices.Lock(0, 0, LockFlags.None);
		var colorbg = Color.Black.ToArgb();
		CustomVertex.PositionNormalColored v1 = new CustomVertex.PositionNormalColored(-0.5f, -0.5f, 0, 0, 0, -1, colorbg);
		CustomVertex.PositionNormalColored v2 = new CustomVertex.PositionNormalColored(-0.5f, 0.5f, 0, 0, 0, -1, colorbg);
		CustomVertex.PositionNormalColored v3 = new CustomVertex.PositionNormalColored(0.5f, 0.5f, 0, 0, 0, -1, colorbg);
		CustomVertex.PositionNormalColored v4 = new CustomVertex.PositionNormalColored(0.5f, -0.5f, 0, 0, 0, -1, colorbg);
		vertices.Write(v1);
		vertices.Write(v2);
		vertices.Write(v3);
		vertices.Write(v4);
		_vertices.Unlock();
		_d.SetStreamSource(0, _vertices, 0);
		_d.VertexFormat = VertexFormats.PositionNormal | VertexFormats.Diffuse;
		_d.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
		// Lighting is set on after every tile whatever it was before, which ends any highlight
		// switch DrawFace made.
		_d.RenderState.Lighting = true;
	}

	private const float PI = (float)Math.PI;
	private AppSettings _settings;
	private Cube _cube;
	private VertexBuffer _vertices;
	/// <summary>
	/// Progress of the current turn in radians, compared against PI/2 to decide when the turn is
	/// finished.
	/// </summary>
	private float _theta;
	private RotateDirection _rotateDirection;
	/// <summary>
	/// Set at the start of each DrawAnimated call and read by all the private drawing methods.
	/// </summary>
	private Device _d;
	private bool _animating;
	private SidePosition? highlight1Side = null;
	private FacePosition? highlight1Face = null;
	private SidePosition? highlight2Side = null;
	private FacePosition? highlight2Face = null;
	private SidePosition? highlight3Side = null;
	private FacePosition? highlight3Face = null;
	/// <summary>
	/// The same value that SetRotatingSide and GetRotatingSide use; non-null means a turn is in
	/// progress.
	/// </summary>
	public SidePosition? RotatingSide = null;
}

internal sealed class CubeLayerPass : StepSolverForm
{
	/// <summary>
	/// The renderer is passed to the base together with the value 1, and CurrentScreenType is then
	/// set to this class's own type.
	/// </summary>
	public CubeLayerPass(CubeRenderer2 renderer) : base(renderer, 1)
	{
		CurrentScreenType = typeof(CubeLayerPass);
	}
}
