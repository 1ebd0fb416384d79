/* Stand-in for the native ConverterTools.dll (Windows only, not in this repository), built by ConverterTools.csproj
 * where the OS is not Windows. It exports the one function that _fenlaVik.ConverterToolsWrapper calls. */
#include <stdint.h>
#include <stdlib.h>

typedef struct
{
    double X;
    double Y;
} DoublePoint;

#define S_OK ((int32_t)0)
#define E_INVALIDARG ((int32_t)0x80070057)
#define E_OUTOFMEMORY ((int32_t)0x8007000E)

/* The simple polygons found so far, in the form the wrapper reads them back */
typedef struct
{
    uint32_t Count;
    uint32_t *PointCounts;
    uint32_t PointCount;
    DoublePoint *Points;
} Polygons;

static double Cross(DoublePoint O, DoublePoint A, DoublePoint B)
{
    return (A.X - O.X) * (B.Y - O.Y) - (A.Y - O.Y) * (B.X - O.X);
}

/* Whether the edges AB and CD cross at one point inside both, and where */
static int Crossing(DoublePoint A, DoublePoint B, DoublePoint C, DoublePoint D, DoublePoint *At)
{
    double a = Cross(C, D, A), b = Cross(C, D, B), c = Cross(A, B, C), d = Cross(A, B, D);
    if (!(((a > 0 && b < 0) || (a < 0 && b > 0)) && ((c > 0 && d < 0) || (c < 0 && d > 0))))
    {
        return 0;
    }
    At->X = A.X + a / (a - b) * (B.X - A.X);
    At->Y = A.Y + a / (a - b) * (B.Y - A.Y);
    return 1;
}

/* Adds a simple polygon, turned where needed to the winding of the wrapper's input (a negative area) */
static int32_t Add(Polygons *Result, const DoublePoint *Points, uint32_t Count)
{
    double Area = 0;
    for (uint32_t i = 0; i < Count; i++)
    {
        Area += Points[i].X * Points[(i + 1) % Count].Y - Points[(i + 1) % Count].X * Points[i].Y;
    }
    uint32_t *PointCounts = realloc(Result->PointCounts, (Result->Count + 1) * sizeof(uint32_t));
    if (PointCounts == NULL)
    {
        return E_OUTOFMEMORY;
    }
    Result->PointCounts = PointCounts;
    DoublePoint *All = realloc(Result->Points, (Result->PointCount + Count) * sizeof(DoublePoint));
    if (All == NULL)
    {
        return E_OUTOFMEMORY;
    }
    Result->Points = All;
    for (uint32_t i = 0; i < Count; i++)
    {
        All[Result->PointCount + i] = Points[Area > 0 ? Count - 1 - i : i];
    }
    Result->PointCounts[Result->Count++] = Count;
    Result->PointCount += Count;
    return S_OK;
}

/* Splits the closed polygon at its first crossing of two non-adjacent edges into two smaller closed polygons, and
 * those in turn, until each is simple; Split tells whether the polygon crossed itself */
static int32_t Decompose(const DoublePoint *Points, uint32_t Count, Polygons *Result, int *Split)
{
    DoublePoint At;
    for (uint32_t i = 0; i + 2 < Count; i++)
    {
        for (uint32_t j = i + 2; j < Count && !(i == 0 && j == Count - 1); j++)
        {
            if (!Crossing(Points[i], Points[i + 1], Points[j], Points[(j + 1) % Count], &At))
            {
                continue;
            }
            *Split = 1;
            DoublePoint *Part = malloc(Count * sizeof(DoublePoint));
            if (Part == NULL)
            {
                return E_OUTOFMEMORY;
            }
            /* the crossing, then the points of one side of it; then the crossing and the points of the other side */
            uint32_t n = 0;
            Part[n++] = At;
            for (uint32_t k = i + 1; k <= j; k++)
            {
                Part[n++] = Points[k];
            }
            int Ignored = 0;
            int32_t hr = Decompose(Part, n, Result, &Ignored);
            n = 0;
            Part[n++] = At;
            for (uint32_t k = (j + 1) % Count; k != i + 1; k = (k + 1) % Count)
            {
                Part[n++] = Points[k];
            }
            if (hr == S_OK)
            {
                hr = Decompose(Part, n, Result, &Ignored);
            }
            free(Part);
            return hr;
        }
    }
    return Add(Result, Points, Count);
}

/* Answers no polygons for a simple polygon; a self-intersecting one is answered as the simple polygons it is split
 * into at its crossings, each of one winding. The arrays are allocated with malloc, for the caller's marshaller. */
int32_t DecomposeAndCorrectWindings(uint32_t OriginalPointCount, const DoublePoint *OriginalPoints,
                                    uint32_t *PolygonCount, uint32_t **PolygonPointCounts,
                                    uint32_t *PointCount, DoublePoint **Points)
{
    if (OriginalPointCount < 1 || OriginalPoints == NULL)
    {
        return E_INVALIDARG;
    }
    uint32_t Count = OriginalPointCount;
    if (Count > 1 && OriginalPoints[Count - 1].X == OriginalPoints[0].X && OriginalPoints[Count - 1].Y == OriginalPoints[0].Y)
    {
        Count--;
    }
    Polygons Result = { 0, NULL, 0, NULL };
    int Split = 0;
    int32_t hr = Decompose(OriginalPoints, Count, &Result, &Split);
    if (hr != S_OK || !Split)
    {
        free(Result.PointCounts);
        free(Result.Points);
        Result = (Polygons){ 0, NULL, 0, NULL };
    }
    *PolygonCount = Result.Count;
    *PolygonPointCounts = Result.PointCounts;
    *PointCount = Result.PointCount;
    *Points = Result.Points;
    return hr;
}
