// The files that write SearchResponse.X import only AlnoTro, which does not bring in its nested
// namespace AlnoTro.SearchResponse; this alias makes those names resolve.
global using SearchResponse = AlnoTro.SearchResponse;
