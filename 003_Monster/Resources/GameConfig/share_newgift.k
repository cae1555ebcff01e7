key	point	reward
1	1	1,101,100;1,112,1
