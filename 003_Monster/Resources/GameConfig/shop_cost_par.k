ID	chance	times
1	1	1
