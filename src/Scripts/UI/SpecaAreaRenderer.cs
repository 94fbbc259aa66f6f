/*
 * Draws the area a speca will affect as a flat fill and outline, using immediate-mode GL after the
 * camera renders. OnPostRender picks colors from readiness and the target filter. It then builds a
 * matrix that places the shape from the caster's aim or from a locator object, and calls one draw
 * routine by area form. Each routine draws in the local XZ plane around the origin, facing +Z, and
 * relies on that matrix for placement.
 */
using UnityEngine;

public class SpecaAreaRenderer : MonoBehaviour
{
	public Material lineMaterial;

	internal PartyBehaviour caster;
	internal SpecaBehaviour.AreaType areaType;
	internal GameObject locator;
	/// <summary>
	/// Aim direction sets the area's rotation; distance is the requested reach, clamped by the
	/// area's free range in OnPostRender.
	/// </summary>
	internal Vector3 direction = Vector3.forward;
	internal float distance = 1f;
	internal SpecaBehaviour.FilterType filterType = SpecaBehaviour.FilterType.All;
	
	Color lineColor = Color.white;
	Color fillColor = Color.white;
	const float COLOR_MAX = 0.3f;
	const float COLOR_MIN = 0.1f;
	const float RENDER_HEIGHT = 0.5f;
	/// <summary>
	/// Side areas cover half this width, centered a quarter width (14) from the middle.
	/// </summary>
	static readonly Vector2 FIELD_SIZE = new Vector2 (56f, 44f);

	const float DIVISION = 10f;
	/// <summary>
	/// Ten degrees in radians; it must stay in step with DIVISION, which sets how many of these
	/// steps fit in the angle.
	/// </summary>
	const float ANGLE10 = 0.174532925f;

	/// <summary>
	/// Centered rectangle, width along X and height along Z: one filled quad, then its four edges
	/// as line pairs.
	/// </summary>
	void DrawRectangle(float width, float height)
	{
		Vector3 p0;
		Vector3 p1;
		Vector3 p2;
		Vector3 p3;

		p0 = new Vector3(-width / 2f, 0, -height / 2f);
		p1 = new Vector3(width / 2f, 0, -height / 2f);
		p2 = new Vector3(-width / 2f, 0, height / 2f);
		p3 = new Vector3(width / 2f, 0, height / 2f);

		GL.Begin(GL.QUADS);
		GL.Color(fillColor);
		GL.Vertex(p0);
		GL.Vertex(p1);
		GL.Vertex(p3);
		GL.Vertex(p2);
		GL.End();
		GL.Begin(GL.LINES);
		GL.Color(lineColor);
		GL.Vertex(p0);
		GL.Vertex(p1);
		GL.Vertex(p2);
		GL.Vertex(p3);
		GL.Vertex(p0);
		GL.Vertex(p2);
		GL.Vertex(p1);
		GL.Vertex(p3);
		GL.End();
	}

	void DrawCircle(float radius, float angle)
	{
		float sa;
		float ea;
		Vector3 p0;
		Vector3 p1;

		// Sector centered on +Z: at 180 degrees the point formula gives (0, 0, radius), and the
		// ends lie half the angle to each side, so 90 degrees spans 135 to 225.
		sa = (180f - angle / 2f) * Mathf.Deg2Rad;
		ea = (180f + angle / 2f) * Mathf.Deg2Rad;
		p0 = new Vector3(-Mathf.Sin(sa) * radius, 0, -Mathf.Cos(sa) * radius);
		p1 = new Vector3(-Mathf.Sin(ea) * radius, 0, -Mathf.Cos(ea) * radius);

		if (angle < 360) {
			GL.Begin(GL.LINES);
			GL.Color(lineColor);
			GL.Vertex(Vector3.zero);
			GL.Vertex(p0);
			GL.Vertex(Vector3.zero);
			GL.Vertex(p1);
			GL.End();
		}
		// Fans 10-degree triangles from the center and outlines only the arc; angle 45 makes four
		// steps to 40 degrees, and the last 5 come after the loop.
		for (int i = Mathf.FloorToInt(angle / DIVISION), j = 1; j <= i; j++) {
			float theta;
			Vector3 p;

			theta = sa + ANGLE10 * j;
			p = new Vector3(-Mathf.Sin(theta) * radius, 0, -Mathf.Cos(theta) * radius);
			GL.Begin(GL.LINES);
			GL.Color(lineColor);
			GL.Vertex(p0);
			GL.Vertex(p);
			GL.End();
			GL.Begin(GL.TRIANGLES);
			GL.Color(fillColor);
			GL.Vertex(Vector3.zero);
			GL.Vertex(p0);
			GL.Vertex(p);
			GL.End();
			p0 = p;
		}
		// Closes the leftover wedge when the angle's integer part isn't a multiple of 10; for 360
		// the loop already ends on the start point.
		if ((int)angle % 10 != 0) {
			GL.Begin(GL.LINES);
			GL.Color(lineColor);
			GL.Vertex(p0);
			GL.Vertex(p1);
			GL.End();
			GL.Begin(GL.TRIANGLES);
			GL.Color(fillColor);
			GL.Vertex(Vector3.zero);
			GL.Vertex(p0);
			GL.Vertex(p1);
			GL.End();
		}
	}

	/// <summary>
	/// Ring sector between the inner and outer radii, stepped like DrawCircle but filled with quads
	/// and with both arcs outlined.
	/// </summary>
	void DrawTorus(float outer, float inner, float angle)
	{
		float sa;
		float ea;
		float so;
		float seo;
		float eo;
		float eeo;
		Vector3 p0;
		Vector3 p1;
		Vector3 p0i;
		Vector3 p1i;

		sa = (180f - angle / 2f) * Mathf.Deg2Rad;
		ea = (180f + angle / 2f) * Mathf.Deg2Rad;
		so = -Mathf.Sin(sa);
		seo = -Mathf.Cos(sa);
		eo = -Mathf.Sin(ea);
		eeo = -Mathf.Cos(ea);
		p0 = new Vector3(so * outer, 0, seo * outer);
		p1 = new Vector3(eo * outer, 0, eeo * outer);
		p0i = new Vector3(so * inner, 0, seo * inner);
		p1i = new Vector3(eo * inner, 0, eeo * inner);
		if (angle < 360) {
			GL.Begin(GL.LINES);
			GL.Color(lineColor);
			GL.Vertex(p0);
			GL.Vertex(p0i);
			GL.Vertex(p1);
			GL.Vertex(p1i);
			GL.End();
		}
		for (int i = Mathf.FloorToInt(angle / DIVISION), j = 1; j <= i; j++) {
			float theta;
			float o;
			float eo2;
			Vector3 p;
			Vector3 pi;

			theta = sa + ANGLE10 * j;
			o = -Mathf.Sin(theta);
			eo2 = -Mathf.Cos(theta);
			p = new Vector3(o * outer, 0, eo2 * outer);
			pi = new Vector3(o * inner, 0, eo2 * inner);
			GL.Begin(GL.LINES);
			GL.Color(lineColor);
			GL.Vertex(p0);
			GL.Vertex(p);
			GL.Vertex(p0i);
			GL.Vertex(pi);
			GL.End();
			GL.Begin(GL.QUADS);
			GL.Color(fillColor);
			GL.Vertex(p0);
			GL.Vertex(p);
			GL.Vertex(pi);
			GL.Vertex(p0i);
			GL.End();
			p0 = p;
			p0i = pi;
		}
		if ((int)angle % 10 != 0) {
			GL.Begin(GL.LINES);
			GL.Color(lineColor);
			GL.Vertex(p0);
			GL.Vertex(p1);
			GL.Vertex(p0i);
			GL.Vertex(p1i);
			GL.End();
			GL.Begin(GL.QUADS);
			GL.Color(fillColor);
			GL.Vertex(p0);
			GL.Vertex(p1);
			GL.Vertex(p1i);
			GL.Vertex(p0i);
			GL.End();
		}
	}

	/// <summary>
	/// Plus shape of the given length and bar thickness: one full-length bar along Z, then two arms
	/// from the sides of the center square, so the center is filled once.
	/// </summary>
	void DrawCross(float size, float thickness)
	{
		Vector3 p0;
		Vector3 p1;
		Vector3 p2;
		Vector3 p3;
		Vector3 p0_;
		Vector3 p1_;
		Vector3 p2_;
		Vector3 p3_;
		Vector3 p0i;
		Vector3 p1i;
		Vector3 p2i;
		Vector3 p3i;

		p0 = new Vector3(-thickness / 2f, 0, -size / 2f);
		p1 = new Vector3(thickness / 2f, 0, -size / 2f);
		p2 = new Vector3(-thickness / 2f, 0, size / 2f);
		p3 = new Vector3(thickness / 2f, 0, size / 2f);
		p0_ = new Vector3(-size / 2f, 0, -thickness / 2f);
		p1_ = new Vector3(size / 2f, 0, -thickness / 2f);
		p2_ = new Vector3(-size / 2f, 0, thickness / 2f);
		p3_ = new Vector3(size / 2f, 0, thickness / 2f);
		p0i = new Vector3(-thickness / 2f, 0, -thickness / 2f);
		p1i = new Vector3(thickness / 2f, 0, -thickness / 2f);
		p2i = new Vector3(-thickness / 2f, 0, thickness / 2f);
		p3i = new Vector3(thickness / 2f, 0, thickness / 2f);
		GL.Begin(GL.QUADS);
		GL.Color(fillColor);
		GL.Vertex(p0);
		GL.Vertex(p1);
		GL.Vertex(p3);
		GL.Vertex(p2);
		GL.End();
		GL.Begin(GL.QUADS);
		GL.Color(fillColor);
		GL.Vertex(p0_);
		GL.Vertex(p0i);
		GL.Vertex(p2i);
		GL.Vertex(p2_);
		GL.End();
		GL.Begin(GL.QUADS);
		GL.Color(fillColor);
		GL.Vertex(p1i);
		GL.Vertex(p1_);
		GL.Vertex(p3_);
		GL.Vertex(p3i);
		GL.End();
		// Traces the twelve outer edges in order around the shape, each as a vertex pair.
		GL.Begin(GL.LINES);
		GL.Color(lineColor);
		GL.Vertex(p0);
		GL.Vertex(p1);
		GL.Vertex(p1);
		GL.Vertex(p1i);
		GL.Vertex(p1i);
		GL.Vertex(p1_);
		GL.Vertex(p1_);
		GL.Vertex(p3_);
		GL.Vertex(p3_);
		GL.Vertex(p3i);
		GL.Vertex(p3i);
		GL.Vertex(p3);
		GL.Vertex(p3);
		GL.Vertex(p2);
		GL.Vertex(p2);
		GL.Vertex(p2i);
		GL.Vertex(p2i);
		GL.Vertex(p2_);
		GL.Vertex(p2_);
		GL.Vertex(p0_);
		GL.Vertex(p0_);
		GL.Vertex(p0i);
		GL.Vertex(p0i);
		GL.Vertex(p0);
		GL.End();
	}

	void OnPostRender()
	{
		// Draws nothing without a caster or locator and an area type.
		if (caster == null && !locator || areaType == null) return;

		Matrix4x4 m_matrix;
		switch (areaType.form) {
			case SpecaBehaviour.AreaType.Form.None:
			case SpecaBehaviour.AreaType.Form.All:
			case SpecaBehaviour.AreaType.Form.BattleField:
				return;
		}
		// Ready, or placed by a locator: brighter lines and a red fill pulsing with |sin(πt)|
		// between 0.1 and 0.3, once per second of battle time (t = 0.5 gives 0.3).
		if (caster != null && caster.specaIsReady || locator) {
			lineColor = new Color (0.5f, 0.5f, 0.5f, 1f);
			fillColor = new Color(COLOR_MIN + Mathf.Abs(Mathf.Sin(BattleTime.time * Mathf.PI)) * (COLOR_MAX - COLOR_MIN), 0f, 0f, 1f);
		}
		else {
			lineColor = new Color (0.2f, 0.2f, 0.2f, 1f);
			fillColor = new Color(COLOR_MIN, 0f, 0f, 1f);
		}

		// Ally-targeting filters turn the fill green at 60% of its red, so 0.3 red becomes 0.18
		// green.
		switch (filterType) {
			case SpecaBehaviour.FilterType.Self:
			case SpecaBehaviour.FilterType.AllyParty:
			case SpecaBehaviour.FilterType.AllyOutpost:
				fillColor.g = fillColor.r * 0.6f;
				fillColor.r = 0;
				break;
		}

		if (caster != null) {
			// Side forms ignore aim: a half-field centered 14 units from the middle, with the ally
			// side on negative X for team 0 and mirrored for other teams.
			if (areaType.form == SpecaBehaviour.AreaType.Form.AllySide
		    || areaType.form == SpecaBehaviour.AreaType.Form.EnemySide) {
				var p = Vector3.zero;
				p.y = RENDER_HEIGHT;
				if (!caster || caster.teamID == 0) {
					if (areaType.form == SpecaBehaviour.AreaType.Form.AllySide) {
						p.x = FIELD_SIZE.x / 4f * (-1);
					}
					else {
						p.x = FIELD_SIZE.x / 4f;
					}
				}
				else {
					// reverse if it's cast by enemy team
					if (areaType.form == SpecaBehaviour.AreaType.Form.AllySide) {
						p.x = FIELD_SIZE.x / 4f;
					}
					else {
						p.x = FIELD_SIZE.x / 4f * (-1);
					}
				}
				m_matrix = Matrix4x4.TRS(p, Quaternion.identity, Vector3.one);
			}
			else {
				// Keeps the area center within freeRange of offset: offset 5, freeRange 2 and
				// distance 10 give 7.
				var diff = Mathf.Clamp (distance - areaType.offset, -areaType.freeRange, areaType.freeRange);
				var currentOffset = areaType.offset + diff;
				var rotation = Quaternion.LookRotation(direction);
				var pos0 = caster.position1;
				pos0.y = RENDER_HEIGHT;
				// A torus stays centered on the caster, since its offset is used as the inner
				// radius.
				if (areaType.form != SpecaBehaviour.AreaType.Form.Torus)
					pos0 += rotation * (Vector3.forward * currentOffset);
				m_matrix = Matrix4x4.TRS (pos0, rotation, Vector3.one);
			}
		}
		else {
			fillColor = Color.white;
			var p = locator.transform.position;
			var r = locator.transform.rotation;
			var s = locator.transform.lossyScale;
			var forward = 0f;
			if (areaType.form == SpecaBehaviour.AreaType.Form.AllySide
				    || areaType.form == SpecaBehaviour.AreaType.Form.EnemySide) {
				// With no caster here, the team-0 side layout applies.
				if (!caster || caster.teamID == 0) {
					if (areaType.form == SpecaBehaviour.AreaType.Form.AllySide) {
						forward = FIELD_SIZE.x / 4f * (-1);
					}
					else {
						forward = FIELD_SIZE.x / 4f;
					}
				}
				else {
					// reverse if it's cast by enemy team
					if (areaType.form == SpecaBehaviour.AreaType.Form.AllySide) {
						forward = FIELD_SIZE.x / 4f;
					}
					else {
						forward = FIELD_SIZE.x / 4f * (-1);
					}
				}
			}
			else if (areaType.form != SpecaBehaviour.AreaType.Form.Torus)
				forward = areaType.offset;
			// The offset runs along the locator's forward and is scaled by its X scale; the shape
			// keeps world axes because the matrix has identity rotation.
			p += r * (Vector3.forward * s.x * forward);
			m_matrix = Matrix4x4.TRS(p, Quaternion.identity, Vector3.one);
		}

		// Applies the placement matrix and the line material's first pass before any vertices;
		// PopMatrix restores the previous matrix.
		GL.PushMatrix();
		GL.MultMatrix(m_matrix);
		lineMaterial.SetPass(0);

		switch (areaType.form) {
			case SpecaBehaviour.AreaType.Form.Square:
				// width_radius and height_angle mean width and height here, radius and angle for
				// circles, and length and thickness for crosses.
				DrawRectangle (areaType.width_radius, areaType.height_angle);
				break;
			case SpecaBehaviour.AreaType.Form.Circle:
				DrawCircle(areaType.width_radius, areaType.height_angle);
				break;
			case SpecaBehaviour.AreaType.Form.Torus:
				DrawTorus(areaType.width_radius, areaType.offset, areaType.height_angle);
				break;
			case SpecaBehaviour.AreaType.Form.Cross:
				DrawCross(areaType.width_radius, areaType.height_angle);
				break;
			case SpecaBehaviour.AreaType.Form.AllySide:
			case SpecaBehaviour.AreaType.Form.EnemySide:
				DrawRectangle(FIELD_SIZE.x / 2, FIELD_SIZE.y);
				break;
		}
		GL.PopMatrix();
	}
}
