using System;
using System.Collections.Generic;
using UnityEngine;

public class MeshConstruction
{
	/// <summary>
	/// Each petal uses one origin vertex, one vertex per lobe and one top-center vertex, so this
	/// must stay equal to lobes + 2 (5 + 2 = 7).
	/// </summary>
	private const int VERTS_PER_PETAL = 7;
	private const float STEM_BUD_SIZE_REDUCTION = .5f;
	private const float MAX_STEM_BEND_WIDTH = .3f;

	#region Flower

	/// <summary>
	/// Builds every petal as a separate fan around its own origin, placed by rotation only. The
	/// plant pivot goes into the normals and UV channels, not into the positions. One seeded random
	/// draw is taken per petal even when the gradient overrides it, so the draw sequence stays the
	/// same either way.
	/// </summary>
	public static Mesh BuildPetalFlowerMesh(Seed seed, Vector3 plantPivot, int proceduralSeed = 1)
	{
		Mesh flowerMesh = new Mesh();
		var petalGenes = seed.Genes[typeof(BaseFlowerGene)] as PetalFlowerGene;
		var colorGenes = seed.Genes[typeof(BaseFlowerColorGene)] as BaseFlowerColorGene;
		var stemGenes = seed.Genes[typeof(BaseStemGene)] as BaseStemGene;
		SeededRandom seededRandom = new SeededRandom(proceduralSeed);
		//procedural seed allows for cosmetic random, like color gradients, to be consitent.

		//building the variables.
		var vertices = new Vector3[VERTS_PER_PETAL * petalGenes.Count];
		// Each petal has 6 fan segments of two triangles (front and back), which is 36 indices,
		// the 3 * 4 * 3 per petal.
		var triangles = new int[3 * 4 * 3 * petalGenes.Count];
		var normals = new Vector3[vertices.Length];
		var tangents = new Vector4[vertices.Length];
		var colors = new Color[vertices.Length];
		var uvs = new Vector2[vertices.Length];
		var uv2s = new Vector2[vertices.Length];
		var uv3s = new Vector2[vertices.Length];

		int lobes = 5;

		// With a BudSpacing below 10000, every petal's width, tip height and height are halved
		// further down.
		bool smallBud = stemGenes.BudSpacing < 10000;

		var baseColor = colorGenes.BaseHSVColor;
		var tipColor = colorGenes.TipHSVColor;

		//calculate the angle rotations each petal needs to go.
		var petalRotations = new Tuple<float, float>[petalGenes.Count];
		// Spiral layout needs more than five petals, which also keeps Count - 1 above zero in the
		// t division below.
		if (petalGenes.Spiraled && petalGenes.Count > 5)
		{
			float upperAngle = petalGenes.UpperAngle;
			float lowerAngle = petalGenes.PetalAngle;

			// The spiral covers 110% of a full turn, so the last petal passes the first. With 10
			// petals each step is 0.22π rad, about 39.6°, and petal 9 sits near 356°.
			float full = Mathf.PI * 2 * 1.1f;
			full /= petalGenes.Count;
			for(int i = 0; i < petalGenes.Count; i++)
			{
				float t = 0;
				if(petalGenes.TightSpiral)
				{
					// t runs from 0 to 1 over the petals and is eased before it blends the tilt
					// from UpperAngle to PetalAngle. Clockwise reverses which end gets UpperAngle.
					t = ((float) i) / (petalGenes.Count - 1);
					t = Easing.EaseOut(t, 2);
				}
				else
				{
					t = ((float) i) / (petalGenes.Count - 1);
					t = Easing.EaseIn(t, 2);
				}
				float angle = full * i;
				float v = petalGenes.Clockwise ? 1 - t : t;
				float upAngle = Mathf.Lerp(upperAngle, lowerAngle, v);
				// First holds the tilt in degrees about the left axis, and Second holds the yaw in
				// degrees about the up axis.
				petalRotations[i] = Tuple.New(upAngle, angle * Mathf.Rad2Deg);
			}
		}
		else
		{
			// Evenly spaced petals, all with the same tilt; 4 petals sit at 0, 90, 180 and 270
			// degrees.
			float full = Mathf.PI * 2 / petalGenes.Count;
			for(int i = 0; i < petalGenes.Count; i++)
			{
				float angle = full * i;
				float upAngle = petalGenes.PetalAngle;
				petalRotations[i] = Tuple.New(upAngle, angle * Mathf.Rad2Deg);
			}
		}

		//construct each petal
		for(int j = 0; j < petalGenes.Count; j++)
		{
			var lobeVertices = new Vector3[VERTS_PER_PETAL];
			var lobeNormals = new Vector3[VERTS_PER_PETAL];

			//beginning point
			lobeVertices[0] = Vector3.zero;
			lobeNormals[0] = Vector3.down;

			//angle spread for normals
			float spread = petalGenes.SpreadAngle * Mathf.Deg2Rad / (lobes - 1);
			float startAngle = -petalGenes.SpreadAngle / 2 * Mathf.Deg2Rad; //offset the angle for creating foundation
			float endAngle = startAngle + spread * (lobes - 1);

			float tipWidth = petalGenes.TipWidth;
			float tipHeight = petalGenes.TipHeight;
			float height = petalGenes.Height;

			if(smallBud)
			{
				tipWidth /= 2;
				tipHeight /= 2;
				height /= 2;
			}

			//make the petal.
			for(int i = 0; i < lobes; i++)
			{
				float angle = spread * i + startAngle;

				Vector3 v = new Vector3(
					(tipWidth) * Mathf.Sin(angle),
					(tipHeight) * Mathf.Cos(angle),
					0);

				// edge maps the lobe to the range -1 to 1 across the petal, with 0 at the middle
				// lobe. TipAngle therefore curls the middle most and the outer lobes not at all,
				// while WrapAngle bends the two sides in opposite directions.
				float edge = (angle - startAngle) / (endAngle - startAngle);
				edge = (edge - .5f) * 2;
				float tTip = petalGenes.TipAngle * (1 - Mathf.Abs(edge));
				float tWrap = petalGenes.WrapAngle * edge;
				v = Quaternion.AngleAxis(tTip, Vector3.left) * v;
				v = Quaternion.AngleAxis(tWrap, Vector3.up) * v;
				v.y += height;
				lobeVertices[i + 1] = v;

				var a = Mathf.Atan2(v.y, v.x);
				var n = new Vector3(1 * Mathf.Cos(a), 1 * Mathf.Sin(a));
				lobeNormals[i] = n;
			}
			// The last vertex closes the fan at the petal's center height; lobe vertices fill
			// indices 1 through 5.
			lobeVertices[lobeVertices.Length - 1] = new Vector3(0, height, 0);
			lobeNormals[lobeVertices.Length - 1] = Vector3.forward;

			//rotate the vertices to set the rotation the petal rotates from.
			float startRot = petalRotations[j].First;
			float end = petalRotations[j].Second;

			// Starting at 1 skips the origin, which no rotation would move anyway.
			for(int i = 1; i < lobeVertices.Length; i++)
			{
				//rotate vertices to align with rotation.
				lobeVertices[i] = Quaternion.AngleAxis(startRot, Vector3.left) * lobeVertices[i];
				lobeVertices[i] = Quaternion.AngleAxis(end, Vector3.up) * lobeVertices[i];
			}

			//color
			float gradient = seededRandom.Range(0, 1);
			// Without a gradient the random value picks the color; with one, petal order picks it.
			// For non-spiral flowers the value is folded, so 5 petals give 0, .5, 1, .5, 0 and
			// both ends get the tip color.
			if(colorGenes.Gradient)
			{
				gradient = j / ((float) petalGenes.Count - 1);
				if(!petalGenes.Spiraled)
				{
					if(gradient <= .5f)
					{
						gradient = gradient * 2;
					}
					else
					{
						gradient = (1 - gradient) * 2;
					}
				}
			}
			var colorSample = HSVColor.Lerp(tipColor, baseColor, gradient);

			int lobeVertIndex = j * VERTS_PER_PETAL;
			//draw the lobe from the top of the spiral down, as to notWrap polygons.
			for(int currentEdge = lobeVertices.Length - 1, i = 0; i <= currentEdge - 1; i++)
			{
				// Segment i joins vertex i, its neighbor and vertex 6, and the last segment wraps
				// back to vertex 0. Each segment is emitted in both windings so the petal shows
				// from both sides.
				int next = i == currentEdge - 1 ? 0 : i + 1;
				int[] polys = new[] { i, next, currentEdge, currentEdge, next, i };
				// The offset is 36 indices per petal plus 6 per segment, matching the array size.
				int triIndex = j * 4 * 3 * 3 + i * 3 * 2;
				foreach(int p in polys)
				{
					triangles[triIndex] = p + lobeVertIndex;
					triIndex++;
				}
			}

			for(int i = 0; i < lobeVertices.Length; i++)
			{
				int vertIndex = lobeVertIndex;
				vertices[vertIndex] = lobeVertices[i];
				//set origin
				normals[vertIndex] = plantPivot;

				// The tangent undoes the yaw, applies the inverse of the left-axis tilt about the
				// right axis, then reapplies the yaw. These cancel, leaving the petal vertex with
				// its yaw but without its tilt.
				var tangent = lobeVertices[i];
				tangent = Quaternion.AngleAxis(end, Vector3.down) * tangent;
				tangent = Quaternion.AngleAxis(startRot, Vector3.right) * tangent;
				tangent = Quaternion.AngleAxis(end, Vector3.up) * tangent;

				tangents[vertIndex] = tangent;
				colors[vertIndex] = colorSample.RGBColor;
				lobeVertIndex++;
			}
		}

		// Every vertex carries the pivot: x and y go in the first UV set, and z goes in the
		// second, with y left at 0 for UpdateFlowerMeshForHeight to fill.
		for(int v = 0; v < uvs.Length; v++)
		{
			uvs[v] = (Vector2) plantPivot;
			uv2s[v] = new Vector2(plantPivot.z, 0);
		}

		// Each vertex records its petal index and the petal count, e.g. (2, 8) for the third of
		// eight petals.
		for(int petal = petalGenes.Count - 1; petal >= 0; petal--)
		{
			int start = petal * VERTS_PER_PETAL;
			int end = start + VERTS_PER_PETAL;
			for(int i = start; i < end; i++)
			{
				uv3s[i] = new Vector2(petal, petalGenes.Count);
			}
		}

		flowerMesh.vertices = vertices;
		flowerMesh.triangles = triangles;
		flowerMesh.normals = normals;
		flowerMesh.tangents = tangents;
		flowerMesh.colors = colors;
		flowerMesh.uv = uvs;
		flowerMesh.uv2 = uv2s;
		flowerMesh.uv3 = uv3s;
		return flowerMesh;
	}

	#endregion
	#region Stem

	/// <summary>
	/// Grows the whole stem from one recursive BuildChunk call at depth 0 into a shared MeshStruct
	/// and flower list, then turns the lists into a Mesh. A temporary GameObject's Transform is
	/// used only to compute bud rotations and is destroyed once recursion ends. height reports
	/// MaxDepth, not a measured size.
	/// </summary>
	public static Mesh BuildStemMesh(Seed seed, Vector3 origin, int procSeed, out FlowerSpawn[] flowers, out int height)
	{
		var stemGene = seed.Genes[typeof(BaseStemGene)] as BaseStemGene;
		SeededRandom seededRandom = new SeededRandom(procSeed);

		List<FlowerSpawn> flowerSpawns = new List<FlowerSpawn>();
		var rotationTracker = new GameObject().GetComponent<Transform>();

		var stemSize = stemGene.BaseChunkSize;
		int maxSpacing = stemGene.BudSpacing;
		// A BudSpacing of 2 or less is replaced by a third of MaxDepth, rounded up; MaxDepth 10
		// gives 4. The result is the root chunk's flower countdown.
		if(maxSpacing <= 2)
		{
			maxSpacing = Mathf.CeilToInt(stemGene.MaxDepth / 3f);
		}
		height = stemGene.MaxDepth;

		// Every call draws two values from seededRandom, so the same procSeed rebuilds the same
		// stem only if calls happen in the same order. straight scales the bend to a tenth, and
		// trunk scales it further by Trunk.
		Func<Quaternion, bool, bool, float, Quaternion> adjustDirection = (direction, straight, trunk, twist) =>
			{
				float mult = straight ? .1f : 1f;
				if(trunk)
				{
					mult *= stemGene.Trunk;
				}
				float baseAngle = stemGene.BranchAngle * mult;
				float randomness = stemGene.AngleRandom * mult;
				float angleX = baseAngle + seededRandom.Range(-randomness, randomness);
				float angleZ = baseAngle + seededRandom.Range(-randomness, randomness);
				return direction * Quaternion.Euler(angleX, twist, angleZ);
			};

		bool alreadyBranched = false;
		// alreadyBranched is still false here, so the trunk starts straight when Straight is set
		// or CrookedBase is not.
		bool straightBase = stemGene.Straight || !alreadyBranched && !stemGene.CrookedBase;
		var trunkDir = adjustDirection(Quaternion.identity, straightBase, true, 0);
		//choose where the branch will spawn on the trunk.
		int firstBranch = Mathf.RoundToInt((stemGene.MaxDepth - 1) * stemGene.FirstBranch);

		// The base ring is a flat square at the local origin; positions stay relative to the
		// plant, and origin goes only into UVs.
		var baseRing = CalculateVertexRing(Vector3.zero, Quaternion.identity, stemSize);

		MeshStruct stemGroup = new MeshStruct(0);
		// The root chunk starts at depth 0 with rigidity 1. It counts down firstBranch chunks to
		// the first split, and MaxDepth 10 with FirstBranch .3 gives round(2.7) = 3, a split at
		// depth 3. It counts down maxSpacing chunks to the first bud.
		BuildChunk(stemGroup, origin, new ChunkInfo(Vector3.zero, baseRing, trunkDir, 0, firstBranch, maxSpacing, true, false, 1), seed, seededRandom, rotationTracker, flowerSpawns);

		UnityEngine.Object.Destroy(rotationTracker.gameObject);

		flowers = flowerSpawns.ToArray();

		//create the mesh from the stemGroup.
		var plant = new Mesh();
		plant.SetVertices(stemGroup.Vertices);
		plant.SetNormals(stemGroup.Normals);
		plant.SetTangents(stemGroup.Tangents);
		// Triangles are set after SetVertices, so every index already has a vertex.
		plant.triangles = stemGroup.Triangles.ToArray();
		plant.SetColors(stemGroup.Colors);
		plant.SetUVs(0, stemGroup.UVs);
		plant.SetUVs(1, stemGroup.UV2s);
		plant.SetUVs(2, stemGroup.UV3s);

		return plant;
	}

	/// <summary>
	/// Builds one chunk and, depth first, everything above it, then appends this chunk's side
	/// geometry, so its triangles land after those of all its descendants. MeshStruct is passed by
	/// value but holds only list references, so every call appends to the same lists.
	/// </summary>
	private static void BuildChunk(MeshStruct plantMesh, Vector3 origin,
		ChunkInfo info, Seed seed, SeededRandom seededRandom, Transform rotationTracker, List<FlowerSpawn> flowerSpawns)
	{
		var stemGene = seed.Genes[typeof(BaseStemGene)] as BaseStemGene;
		var colorGene = seed.Genes[typeof(BaseStemColorGene)] as BaseStemColorGene;

		HSVColor baseColor = colorGene.BaseColor;
		HSVColor tipColor = colorGene.TipColor;

		Vector3 baseChunk = stemGene.BaseChunkSize;

		// With BranchSpacing 3 and BranchChange 1 the next-branch draw spans 2 to 5. closestBranch
		// is clamped so the lower bound never goes negative.
		int furthestBranch = stemGene.BranchSpacing + stemGene.BranchChange + 1; //+1 for max values
		int closestBranch = stemGene.BranchSpacing - stemGene.BranchChange;
		if(closestBranch < 0)
		{
			closestBranch = 0;
		}

		// This is the same bend rule as in BuildStemMesh, drawing from the shared random stream.
		Func<Quaternion, bool, bool, float, Quaternion> adjustDirection = (dir, straight, trunk, twist) =>
			{
				float mult = straight ? .1f : 1f;
				if(trunk)
				{
					mult *= stemGene.Trunk;
				}
				float baseAngle = stemGene.BranchAngle * mult;
				float randomness = stemGene.AngleRandom * mult;
				float angleX = baseAngle + seededRandom.Range(-randomness, randomness);
				float angleZ = baseAngle + seededRandom.Range(-randomness, randomness);
				return dir * Quaternion.Euler(angleX, twist, angleZ);
			};

		//draw from the top of the vertical ring down.
		var center = info.center;
		var lowerRing = info.lowerRing;
		var direction = info.direction;
		var depth = info.depth;
		int nextBranch = info.nextBranch;
		int nextFlower = info.nextFlower;
		var rigidity = info.rigidity;

		// Depth 4 of MaxDepth 10 gives 0.3 and 0.4, so the chunk tapers from 70% to 60% of
		// BaseChunkSize. At depth 0 the first value clamps to 0.
		float currentDepth = Mathf.Clamp01((depth - 1f) / stemGene.MaxDepth);
		float nextDepth = Mathf.Clamp01((float) depth / stemGene.MaxDepth);
		var currentSize = baseChunk * (1 - currentDepth);
		var nextSize = baseChunk * (1 - nextDepth);

		var lowColor = HSVColor.Lerp(baseColor, tipColor, currentDepth).RGBColor;
		var highColor = HSVColor.Lerp(baseColor, tipColor, nextDepth).RGBColor;

		// start and end span this chunk and the next in UV3; depth 4 of MaxDepth 10 gives 5/11 and
		// 7/11.
		float start = ((float) depth + 1) / (stemGene.MaxDepth + 1);
		float end = ((float) depth + 1 + 2f) / (stemGene.MaxDepth + 1);

		// Stunted sides jump ahead several depths, so depth can pass MaxDepth; such calls add
		// nothing.
		if(depth >= stemGene.MaxDepth)
		{
			return;
		}
		else if(depth >= stemGene.MaxDepth - 1)
		{
			//this is the bit where the branches need to be flattened.
			//make the cap on the top here.
			var topPoint = center + (direction * (Vector3.up * currentSize.y));

			// The tip is a pyramid with four copies of the top point, one per side, so each side
			// triangle gets its own vertices and a flat color.
			List<Vector3> verticies = new List<Vector3>() { topPoint, topPoint, topPoint, topPoint };
			// Each ring edge is stored as a pair, giving 8 ring entries, with edge i at entries 2i
			// and 2i+1.
			Vector3[] otherRing = new Vector3[lowerRing.Length * 2];
			for(int i = 0; i < lowerRing.Length; i++)
			{
				int next = i == lowerRing.Length - 1 ? 0 : i + 1;
				otherRing[i * 2] = lowerRing[i];
				otherRing[i * 2 + 1] = lowerRing[next];
			}
			verticies = ListExtensions.Combine(verticies, otherRing);

			//preallocate triangles for speed
			plantMesh.ExpandCapcity(verticies.Count);
			for(int i = 0; i < 4; i++)
			{
				//style for flat end, foundation -> top point -> foundation. 
				float t = seededRandom.Range(currentDepth, nextDepth);
				var color = HSVColor.Lerp(baseColor, tipColor, t).RGBColor;
				// Indices are taken before the vertices are appended, so the offset from
				// Vertices.Count points at this cap's 12 new vertices.
				int topIndex = i + plantMesh.Vertices.Count;
				int firstRingIndex = (i * 2) + 4 + plantMesh.Vertices.Count;
				int secondRingIndex = (i * 2) + 4 + 1 + plantMesh.Vertices.Count;
				plantMesh.Triangles.AddRange(new[] { topIndex, firstRingIndex, secondRingIndex });
			}

			plantMesh.Vertices.AddRange(verticies);
			// AddColors reads the last 12 triangle indices, which are exactly this cap's four
			// triangles.
			AddColors(plantMesh, verticies.Count, lowColor, highColor, seededRandom.Next());
			// 3 * 4 equals the 12 cap vertices. The four top copies take topPoint as normal, the
			// ring entries take their own position, and all take center as tangent.
			for(int i = 0; i < 3 * 4; i++)
			{
				if(i < 4)
				{
					plantMesh.Normals.Add(topPoint);
				}
				else
				{
					plantMesh.Normals.Add(verticies[i]);
				}
				plantMesh.Tangents.Add(center);
			}
			for(int i = 0; i < verticies.Count; i++)
			{
				plantMesh.UVs.Add(new Vector2(origin.x, origin.y));
				plantMesh.UV2s.Add(new Vector2(origin.z, rigidity));
				plantMesh.UV3s.Add(new Vector2(start, end));
			}
			// The tip always gets a flower spawn, appended at the end of the list.
			flowerSpawns.Add(new FlowerSpawn(topPoint, depth + 1, direction, rigidity));
			return;
		}
		else
		{
			//Recursive call

			//chunk compute
			Vector3 nextCenter = center + (direction * (Vector3.up * currentSize.y)); //next center    
			// The upper ring keeps the current direction; only the next chunk's direction is bent.
			Vector3[] upperRing = CalculateVertexRing(nextCenter, direction, nextSize);
			// Rigidity falls by 1/MaxDepth per level: 1, 0.9, 0.8 for MaxDepth 10.
			float nextRigidity = rigidity - (1f / stemGene.MaxDepth);

			if(nextFlower <= 0)
			{
				//time to Spawn a flower.
				nextFlower = stemGene.BudSpacing;
				nextFlower += seededRandom.Range(0, 1) > .5f ? 1 : -1; //coin flip to ensure distance isn't too perfect.
				// If the next bud would land within two chunks of the tip, 10000 pushes it out of
				// reach. With MaxDepth 10, depth 4 and BudSpacing 3, a 4 gives 4 + 4 + 2 = 10 ≥ 9
				// and disables it, while a 2 gives 8 and keeps it.
				if(depth + nextFlower + 2 >= stemGene.MaxDepth - 1)
				{
					nextFlower = 10000;
				}

				//Generate a direciton
				int point = seededRandom.Next(4);
				var posi = upperRing[point]; //randomly select a point tp generate the flower pivot point.
				rotationTracker.position = nextCenter;
				rotationTracker.LookAt(posi, Vector3.up);
				rotationTracker.Rotate(new Vector3(90, 0, 0));
				var dir = rotationTracker.rotation;
				int index = 0;

				// Inserting before the first spawn whose time is not earlier keeps spawns added
				// here ordered by time.
				while(index < flowerSpawns.Count && flowerSpawns[index].time < depth + 1)
				{
					index++;
				}
				flowerSpawns.Insert(index, new FlowerSpawn(posi, depth + 1, dir, nextRigidity));
			}

			// A countdown of exactly 0 splits the path into two recursive calls; any other value
			// continues straight. A bud countdown reset above carries into both sides.
			if(nextBranch == 0)
			{
				//this is the interesting part. Where a new Branch grows.

				//pick which path continues on.
				int offShoot = seededRandom.Next(2);
				int firstTwist = 0;
				int twistDirection = 0;
				if(stemGene.Clockwise && stemGene.Counterclockwise)
				{
					firstTwist = stemGene.Twist;
					twistDirection = seededRandom.Next(2) == 1 ? 1 : -1;  //randomly choose clockwise or counter clockwise
				}
				else if(stemGene.Clockwise)
				{
					firstTwist = stemGene.Twist;
					twistDirection = 1;
				}
				else if(stemGene.Counterclockwise)
				{
					firstTwist = stemGene.Twist;
					twistDirection = -1;
				}
				else //doesn't twist at all.
				{
					firstTwist = 0;
					twistDirection = 1; //continues in whatever direction the base was.
				}
				// The second side turns half a turn from the first. Twist 30 clockwise gives 30
				// and 210, counterclockwise gives 30 and -210, and no twist gives 0 and 180.
				int secondTwist = (firstTwist + 180) * twistDirection;

				Func<bool, float, MeshStruct> buildSide = (stunted, twist) =>
					{
						//determine direciton and chunk 
						int t = 1;
						bool trunk = true;
						var tTwist = twist;
						// A stunted side jumps ahead in depth so it ends sooner. MaxDepth 10,
						// depth 3 and BranchStunting .5 give x = 3 and t = 4, so it resumes at
						// depth 7. It is no longer trunk, and its twist is scaled by Trunk.
						if(stunted)
						{
							float x = (stemGene.MaxDepth - 1) - depth;
							x *= (1 - stemGene.BranchStunting);
							t += (int) Mathf.Round(x);
							trunk = false;
							tTwist = Mathf.RoundToInt(tTwist * stemGene.Trunk);
						}
						var nextDir = adjustDirection(direction, false, trunk, tTwist);

						//determine the number of steps the recursive call lasts before next branch.    
						int nextNextBranch = seededRandom.Next(closestBranch, furthestBranch);
						// With BranchSpacing 1, a zero draw would split again on the very next
						// chunk, so it is raised to 1.
						if(nextNextBranch == 0 && stemGene.BranchSpacing == 1)
						{
							nextNextBranch = 1; //no 2 branch snakes.
						}

						int nNextFlower = nextFlower - 1;

						BuildChunk(plantMesh, origin, new ChunkInfo(nextCenter, upperRing, nextDir, depth + t, nextNextBranch, nNextFlower, trunk, true, nextRigidity), seed, seededRandom, rotationTracker, flowerSpawns);

						return plantMesh;
					};

				// The first side is built completely, including all its random draws, before the
				// second begins.
				buildSide(offShoot == 0, firstTwist);
				buildSide(offShoot == 1, secondTwist); //flip the twisting direction
			}
			else
			{
				//continue down the path
				bool straight = (stemGene.Straight || !info.alreadyBranched && !stemGene.CrookedBase);
				var nextDir = adjustDirection(direction, straight, info.trunk, 0);
				BuildChunk(plantMesh, origin, new ChunkInfo(nextCenter, upperRing, nextDir, depth + 1, nextBranch - 1, nextFlower - 1, info.trunk, info.alreadyBranched, nextRigidity), seed, seededRandom, rotationTracker, flowerSpawns);
			}

			//Create the new chunk from linking the bottom ring to the upper ring by converting it into a new mesh.
			var allRings = ListExtensions.Combine(new List<Vector3>(lowerRing), upperRing);
			GetChunkFromRings(plantMesh, allRings, rigidity, nextRigidity, center, nextCenter, lowColor, highColor, origin, start, end, seededRandom);
			// This runs after the children are built, so spawns from further up that ended inside
			// this chunk's box are removed too.
			CheckFlowerPointsInsideChunk(allRings, flowerSpawns);
		}

		// The root also gets a block below center, ringed at a one-degree yaw and reaching down by
		// the root's full height. Its UV3 span starts at 0 instead of 1/(MaxDepth+1).
		if(depth == 0)
		{
			//style for base with lower ring.
			var bDirect = Quaternion.Euler(Vector3.up);
			var bBottomPoint = center + (bDirect * (Vector3.down * currentSize.y));
			var bBaseVerticies = CalculateVertexRing(bBottomPoint, bDirect, currentSize);

			start = ((float) depth) / (stemGene.MaxDepth + 1);
			end = ((depth + 2f)) / (stemGene.MaxDepth + 1);
			GetChunkFromRings(plantMesh, ListExtensions.Combine(new List<Vector3>(bBaseVerticies), lowerRing), rigidity, rigidity, bBottomPoint, center, lowColor, highColor, origin, start, end, seededRandom);
		}
	}

	/// <summary>
	/// Treats the 8 corners as a box bounded by 12 triangle planes. It drops each spawn that lies
	/// on no plane's positive side; a positive side on any plane keeps it. Iterating backwards lets
	/// RemoveAt run without skipping entries.
	/// </summary>
	private static void CheckFlowerPointsInsideChunk(List<Vector3> vertices, List<FlowerSpawn> flowers)
	{
		var planes = new Plane[12]; //6 sides with 2 tris
		int planeIndex = 0;
		// Each side face between corners i and i+1 splits into two triangles, with corner 3
		// wrapping to corner 0.
		for(int i = 0; i < 4; i++)
		{
			int v0 = i;
			int v1 = i < 3 ? i + 1 : 0;
			int v2 = v0 + 4;
			int v3 = v1 + 4;
			planes[planeIndex++] = new Plane(vertices[v0], vertices[v1], vertices[v2]);
			planes[planeIndex++] = new Plane(vertices[v3], vertices[v2], vertices[v1]);
		}

		//Cap0
		planes[planeIndex++] = new Plane(vertices[2], vertices[1], vertices[0]);
		//cap1
		planes[planeIndex++] = new Plane(vertices[0], vertices[3], vertices[2]);
		//cap2
		planes[planeIndex++] = new Plane(vertices[4], vertices[5], vertices[6]);
		//cap3
		planes[planeIndex++] = new Plane(vertices[6], vertices[7], vertices[4]);

		for(int i = flowers.Count - 1; i >= 0; i--)
		{
			bool inside = true;

			foreach(var p in planes)
			{
				if(p.GetSide(flowers[i].vertex)) //if it's outside, break and keep it.
				{
					inside = false;
					break;
				}
			}

			if(inside)
			{
				flowers.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Emits the 4 side faces between a lower and an upper ring as unshared triangles. Each face
	/// gives 6 vertices, so 8 ring entries become 24, the ringVertices.Count * 3 reserved. Lower
	/// corners store their own position as normal and rigidity in UV2.y; upper corners store
	/// nextCenter and nextRigidity.
	/// </summary>
	private static MeshStruct GetChunkFromRings(MeshStruct mesh, List<Vector3> ringVertices, float rigidity, float nextRigidity, Vector3 center, Vector3 nextCenter, Color lowColor,
		Color highColor, Vector3 origin, float start, float end, SeededRandom seededRandom)
	{
		int numVertSidesOnRing = ringVertices.Count * 3;

		//preallocate space for triangles for speed.
		mesh.ExpandCapcity(numVertSidesOnRing);

		//using the lower ring vertecies (which are generated from the 'lower' chunk on creation)
		//additionally it looks up to the upper ring (which is defined in a different way on different calls)

		//loop thorugh the mesh once, adding it into the lists.           
		for(int i = (ringVertices.Count / 2), j = 0; j < i; j++)
		{
			//set up vertices
			int current = j;
			// Corner 3 wraps to 0, and corner j + i is the upper-ring corner above lower corner j.
			int next = j < i - 1 ? j + 1 : 0;
			int lowerNext = current + i;
			int upperNext = next + i;

			int[] tris = new[] { current, next, lowerNext, upperNext, lowerNext, next };

			for(int TI = 0; TI < tris.Length; TI++)
			{
				int vertexIndex = tris[TI];
				var vertex = ringVertices[vertexIndex];
				mesh.Vertices.Add(vertex);
				if(vertexIndex < (ringVertices.Count / 2))
				{
					mesh.Normals.Add(ringVertices[vertexIndex]);
					mesh.UV2s.Add(new Vector2(origin.z, rigidity));
				}
				else
				{
					mesh.Normals.Add(nextCenter);
					mesh.UV2s.Add(new Vector2(origin.z, nextRigidity));
				}
				mesh.Tangents.Add(center); //eh who cares.
				// Each vertex is new, so its triangle index is simply its own position in the
				// list.
				mesh.Triangles.Add(mesh.Vertices.Count - 1);
			}
		}

		// Gives one random color per triangle across the 24 indices just added.
		AddColors(mesh, numVertSidesOnRing, lowColor, highColor, seededRandom.Next());

		for(int i = 0; i < numVertSidesOnRing; i++)
		{
			mesh.UVs.Add(new Vector2(origin.x, origin.y));
			mesh.UV3s.Add(new Vector2(start, end));
		}
		return mesh;
	}

	/// <summary>
	/// Appends offset default colors, then overwrites them triangle by triangle from the last
	/// offset triangle indices. Callers must therefore have appended the same number of vertices
	/// and indices first. Its own SeededRandom, seeded from one draw of the caller's stream, fixes
	/// the colors for that piece.
	/// </summary>
	private static void AddColors(MeshStruct mesh, int offset, Color lower, Color upper, int seed)
	{
		mesh.Colors.AddRange(new Color[offset]);

		SeededRandom seededRandom = new SeededRandom(seed);
		for(int i = mesh.Triangles.Count - offset; i < mesh.Triangles.Count; i += 3)
		{
			// Color.Lerp clamps t to the range 0 to 1. All three corners share one color, giving
			// flat shading.
			var color = Color.Lerp(lower, upper, seededRandom.Sample());
			mesh.Colors[mesh.Triangles[i]] = color;
			mesh.Colors[mesh.Triangles[i + 1]] = color;
			mesh.Colors[mesh.Triangles[i + 2]] = color;
		}
	}

	/// <summary>
	/// Returns four corners of a rectangle in the local xz plane, ignoring edges.y, rotated by
	/// direction and moved to center. Edges (2, y, 4) give corners at x ±1 and z ±2, in the order
	/// (-,-), (-,+), (+,+), (+,-).
	/// </summary>
	private static Vector3[] CalculateVertexRing(Vector3 center, Quaternion direction, Vector3 edges)
	{
		//calculate vertecies relative to the origin
		var baseVert = new Vector3[] {
			new Vector3(-edges.x/2, 0, -edges.z/2),
			new Vector3(-edges.x/2, 0, edges.z/2),
			new Vector3(edges.x/2, 0, edges.z/2),
			new Vector3(edges.x/2, 0, -edges.z/2),
		};
		for(int i = 0; i < baseVert.Length; i++)
		{
			//rotate
			baseVert[i] = direction * baseVert[i];
			baseVert[i] += center;
		}
		return baseVert;
	}

	#endregion
	/// <summary>
	/// Moves a built mesh to a new pivot by rewriting only UV channels: uv takes origin.x and
	/// origin.y, uv2.x takes origin.z, and uv2.y keeps its per-vertex value. Unity returns copies
	/// of these arrays, so they are assigned back. uv2 must be at least as long as uv.
	/// </summary>
	public static void ChangeMeshOrigin(Mesh mesh, Vector3 origin)
	{
		var uvs = mesh.uv;
		var uv2s = mesh.uv2;
		for(int i = 0; i < uvs.Length; i++)
		{
			uvs[i] = new Vector2(origin.x, origin.y);
			uv2s[i] = new Vector2(origin.z, uv2s[i].y);
		}
		mesh.uv = uvs;
		mesh.uv2 = uv2s;
	}

	/// <summary>
	/// Overwrites uv2.y on every vertex, the slot BuildPetalFlowerMesh leaves at 0.
	/// </summary>
	public static void UpdateFlowerMeshForHeight(Mesh mesh, float height)
	{
		var uv2s = mesh.uv2;
		for(int i = 0; i < uv2s.Length; i++)
		{
			uv2s[i].y = height;
		}
		mesh.uv2 = uv2s;
	}

	/// <summary>
	/// Copies every channel into a new Mesh, setting vertices before triangles so the indices refer
	/// to existing vertices.
	/// </summary>
	public static Mesh CloneMesh(Mesh baseMesh)
	{
		Mesh mesh = new Mesh();
		mesh.vertices = baseMesh.vertices;
		mesh.triangles = baseMesh.triangles;
		mesh.normals = baseMesh.normals;
		mesh.colors = baseMesh.colors;
		mesh.tangents = baseMesh.tangents;

		mesh.uv = baseMesh.uv;
		mesh.uv2 = baseMesh.uv2;
		mesh.uv3 = baseMesh.uv3;
		mesh.uv4 = baseMesh.uv4;

		return mesh;
	}

	/// <summary>
	/// Does the same channel copy as CloneMesh, but into an existing mesh.
	/// </summary>
	public static void CopyValuesIntoMesh(Mesh blueprint, Mesh output)
	{
		output.vertices = blueprint.vertices;
		output.triangles = blueprint.triangles;
		output.normals = blueprint.normals;
		output.colors = blueprint.colors;
		output.tangents = blueprint.tangents;

		output.uv = blueprint.uv;
		output.uv2 = blueprint.uv2;
		output.uv3 = blueprint.uv3;
		output.uv4 = blueprint.uv4;
	}

	/// <summary>
	/// Per-call state handed from one chunk to the next. nextBranch counts chunks until a split at
	/// 0, and nextFlower counts down to a bud at 0 or below. rigidity falls by 1/MaxDepth per level
	/// and ends up in UV2.y.
	/// </summary>
	private struct ChunkInfo
	{
		public readonly Vector3 center;
		public readonly Vector3[] lowerRing;
		public readonly Quaternion direction;
		public readonly int depth;
		public readonly int nextBranch;
		public readonly int nextFlower;
		public readonly float rigidity;
		public readonly bool trunk;
		public readonly bool alreadyBranched;

		public ChunkInfo(Vector3 center, Vector3[] foundation, Quaternion direction, int depth, int nextBranch, int nextFlower, bool trunk, bool alreadyBranched, float rigidity)
		{
			this.center = center;
			lowerRing = foundation;
			this.direction = direction;
			this.depth = depth;
			this.nextBranch = nextBranch;
			this.nextFlower = nextFlower;
			this.rigidity = rigidity;
			this.trunk = trunk;
			this.alreadyBranched = alreadyBranched;
		}
	}
}
/// <summary>
/// One bud position along the stem: vertex is where it sits, and time is the chunk depth it grows
/// at and the sort key for mid-stem buds. rotation is its orientation, and height receives the
/// chunk's rigidity value.
/// </summary>
public struct FlowerSpawn
{
	public Vector3 vertex;
	public float time;
	public Quaternion rotation;
	public float height;

	public FlowerSpawn(Vector3 vertex, float time, Quaternion rotation, float height)
	{
		this.vertex = vertex;
		this.time = time;
		this.rotation = rotation;
		this.height = height;
	}
}

/// <summary>
/// Dumb little struct, largely used to make storing mesh data easier. Largely for the build chain.
/// </summary>
public struct MeshStruct
{
	/// <summary>
	/// Being a struct of list references, copies of it still write into the same lists.
	/// </summary>
	public List<Vector3> Vertices, Normals;
	public List<int> Triangles;
	public List<Vector4> Tangents;
	public List<Color> Colors;
	public List<Vector2> UVs, UV2s, UV3s;

	public MeshStruct(int capacity)
	{
		Vertices = new List<Vector3>(capacity);
		Triangles = new List<int>(capacity);
		Normals = new List<Vector3>(capacity);
		Tangents = new List<Vector4>(capacity);
		Colors = new List<Color>(capacity);
		UVs = new List<Vector2>(capacity);
		UV2s = new List<Vector2>(capacity);
		UV3s = new List<Vector2>(capacity);
	}

	/// <summary>
	/// Raises every list's capacity by value ahead of appends. Triangles grows by the same amount
	/// because each unshared vertex gets exactly one index.
	/// </summary>
	public void ExpandCapcity(int value)
	{
		Vertices.Capacity += value;
		Triangles.Capacity += value;
		Normals.Capacity += value;
		Tangents.Capacity += value;
		Colors.Capacity += value;
		UVs.Capacity += value;
		UV2s.Capacity += value;
		UV3s.Capacity += value;
	}
}
